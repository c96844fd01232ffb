namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyType", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    [Description("Supply")]
    public class SupplyType : ISupplyObjects {
        
        [Description("General information")]
        [System.Xml.Serialization.XmlElement("General")]
        public GeneralType General { get; set; }

        [Description("General properties of the supply.")]
        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Property")]
        public SupplyObjectsProperty Property { get; set; }

        [Description("Original identifications used for the Tracking and Tracing support. These fields were already available in the DOS systems and are used for printing on eggs, packages etc.")]
        [System.Xml.Serialization.XmlElement("Identification")]
        public IdentificationType Identification { get; set; }
        
        [Description("Identification, used for the internal administration")]
        [System.Xml.Serialization.XmlElement("InternalIdentification")]
        public InternalIdentificationType InternalIdentification { get; set; }
        
        [Description("Identifications for external parties.")]
        [System.Xml.Serialization.XmlElement("ExternalIdentification")]
        public ExternalIdentificationType ExternalIdentification { get; set; }
        
        [Description("Extra fields for external parties.")]
        [System.Xml.Serialization.XmlElement("Extra")]
        public ExtraType Extra { get; set; }

        [Description("Egg properties.")]
        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("Egg")]
        public EggType Egg { get; set; }

        [Description("Date properties related to the eggs.")]
        [System.Xml.Serialization.XmlElement("Dates")]
        public SupplyObjectsDates Dates { get; set; }
        
        [Description("Operation settings")]
        [System.Xml.Serialization.XmlElement("Operation")]
        public SupplyObjectsOperation Operation { get; set; }
        
        [Description("Count results.")]
        [System.Xml.Serialization.XmlElement("Results")]
        public SupplyTypeResults Results { get; set; }
    }
}
