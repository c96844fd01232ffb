namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using Telvorix.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyObjectsProperty", Namespace="omlNamespace", AnonymousType=true)]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyObjectsProperty {

        [Description("The general name of the supply.")]
        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Name")]
        public SupplyObjectsPropertyName Name { get; set; }

        [Description("Besides the name of a supply, it is possible to enter an additional code as well. This additional code is just an extra information field.")]
        [System.Xml.Serialization.XmlElement("AdditionalCode")]
        public SupplyObjectsPropertyAdditionalCode AdditionalCode { get; set; }
    }
}
