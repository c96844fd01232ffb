namespace Telvorix.Serialization.Xml {
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System;
    using System.ComponentModel;


    [SerializableAttribute()]
    [DescriptionAttribute("MachineOperationInformation")]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("MachineOperationInformationType", Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class MachineOperationInformationType
    {

        [System.Xml.Serialization.XmlElementAttribute("WorkPeriodId")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public uint WorkPeriodId { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("NumberOfPeopleWorking")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public uint NumberOfPeopleWorking { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("MachineSpeed")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public uint MachineSpeed { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("MachineMode")]
        public string MachineMode { get; set; }
    }
}
