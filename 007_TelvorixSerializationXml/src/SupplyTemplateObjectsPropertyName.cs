namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyTemplateObjectsPropertyName", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyTemplateObjectsPropertyName : ILabelProperties {

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }
}
