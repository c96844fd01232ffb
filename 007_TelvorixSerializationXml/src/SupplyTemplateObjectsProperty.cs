namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyTemplateObjectsProperty", Namespace="omlNamespace", AnonymousType=true)]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyTemplateObjectsProperty {

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Name")]
        public SupplyTemplateObjectsPropertyName Name { get; set; }
        
        [System.Xml.Serialization.XmlElement("AdditionalCode")]
        public SupplyTemplateObjectsPropertyAdditionalCode AdditionalCode { get; set; }
    }
}
