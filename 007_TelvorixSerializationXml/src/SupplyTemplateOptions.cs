namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyTemplateOptions", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyTemplateOptions {

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("EggUnitId")]
        public string EggUnitId { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("SupplierMachineControlActive")]
        public bool SupplierMachineControlActive { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("MaxMachineSpeed")]
        public string MaxMachineSpeed { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("SortAlgorithm")]
        public string SortAlgorithm { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("AutomaticRunMachineEmpty")]
        public bool AutomaticRunMachineEmpty { get; set; }

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("EndOfTheDaySupply")]
        public bool EndOfTheDaySupply { get; set; }
    }
}
