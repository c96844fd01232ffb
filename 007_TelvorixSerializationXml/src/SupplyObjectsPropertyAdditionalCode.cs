namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyObjectsPropertyAdditionalCode", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyObjectsPropertyAdditionalCode : ILabelProperties
    {
        [MaxLength(16)]
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }
}
