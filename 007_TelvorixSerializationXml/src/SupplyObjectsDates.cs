namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyObjectsDates", Namespace="omlNamespace", AnonymousType=true)]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyObjectsDates {

        [Description("This is the laydate of the eggs.")]
        [System.Xml.Serialization.XmlElement("LayDate")]
        public SupplyObjectsDatesLayDate LayDate { get; set; }
        
        [Description("This is the date that eggs are deliverd at the packing station.")]
        [System.Xml.Serialization.XmlElement("SupplyDate")]
        public SupplyObjectsDatesSupplyDate SupplyDate { get; set; }
    }
}
