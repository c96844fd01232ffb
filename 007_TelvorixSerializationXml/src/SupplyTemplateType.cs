namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyTemplateType", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    [Description("Supply")]
    public class SupplyTemplateType : ISupplyTemplateObjects {

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Property")]
        public SupplyTemplateObjectsProperty Property { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Identification")]
        public IdentificationType Identification { get; set; }
        
        [System.Xml.Serialization.XmlElement("InternalIdentification")]
        public InternalIdentificationType InternalIdentification { get; set; }
        
        [System.Xml.Serialization.XmlElement("ExternalIdentification")]
        public ExternalIdentificationType ExternalIdentification { get; set; }
        
        [System.Xml.Serialization.XmlElement("Extra")]
        public ExtraType Extra { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Egg")]
        public EggType Egg { get; set; }

        [System.Xml.Serialization.XmlElement("Options")]
        public SupplyTemplateOptions Options { get; set; }
    }
}
