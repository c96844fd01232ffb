namespace Telvorix.Serialization.Xml {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    using System.CodeDom.Compiler;
    using System;
    using System.ComponentModel;


    [SerializableAttribute()]
    [DescriptionAttribute("Lane")]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("LaneType", Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class LaneType
    {
        [XmlIgnoreAttribute()]
        private Collection<ResultPerGradeType> _results;

        [DescriptionAttribute("General information")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElementAttribute("General")]
        public LaneTypeGeneral General { get; set; }

        [System.Xml.Serialization.XmlElement("Supply")]
        public LaneTypeSupply Supply { get; set; }

        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElementAttribute("Product")]
        public LaneTypeProduct Product { get; set; }

        [XmlArray("Results")]
        [XmlArrayItem("ResultPerGrade", Namespace="omlNamespace")]
        public Collection<ResultPerGradeType> Results
        {
            get { return _results; }
            set { _results = value; }
        }

        [XmlIgnore]
        public bool ResultsSpecified { get { return Results != null && Results.Count != 0; } }

        public LaneType()
        {
            _results = new Collection<ResultPerGradeType>();
        }

    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("LaneTypeGeneral", Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class LaneTypeGeneral : GeneralType
    {

        [DescriptionAttribute("Lane number")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElementAttribute("LaneNumber")]
        public int LaneNumber { get; set; }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("LaneTypeProduct", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class LaneTypeProduct : IProductObjects
    {
        [XmlIgnoreAttribute()]
        private Collection<SelectedGradesTypeGradeId> _selectedGrades;

        [XmlIgnoreAttribute()]
        private Collection<string> _selectedLanes;

        [System.Xml.Serialization.XmlElementAttribute("Property")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [DescriptionAttribute("General properties")]
        public ProductObjectsProperty Property { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("InternalIdentification")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [DescriptionAttribute("Identification, used for internal administration.")]
        public InternalIdentificationType InternalIdentification { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ExternalIdentification")]
        [DescriptionAttribute("Identiification for external parties.")]
        public ExternalIdentificationType ExternalIdentification { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Extra")]
        [DescriptionAttribute("Extra fields for external parties.")]
        public ExtraType Extra { get; set; }

        [XmlArray("SelectedGrades")]
        [XmlArrayItem("GradeID", Namespace="omlNamespace")]
        [DescriptionAttribute("The grades which were used in this product.")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<SelectedGradesTypeGradeId> SelectedGrades
        {
            get { return _selectedGrades; }
            set { _selectedGrades = value; }
        }

        public LaneTypeProduct()
        {
            _selectedGrades = new Collection<SelectedGradesTypeGradeId>();
            _selectedLanes = new Collection<string>();
        }

        [System.Xml.Serialization.XmlElementAttribute("InkjetTextId")]
        [DescriptionAttribute("Internal identification")]
        public object InkjetTextId { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("InkjetTextLabel")]
        [System.ComponentModel.DataAnnotations.MaxLengthAttribute(32)]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [DescriptionAttribute("Name of the inkjet text")]
        public string InkjetTextLabel { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("PackPrintLayoutId")]
        [System.ComponentModel.DataAnnotations.MaxLengthAttribute(32)]
        [DescriptionAttribute("Internal identification")]
        public string PackPrintLayoutId { get; set; }

        [XmlArray("SelectedLanes")]
        [XmlArrayItem("LaneID", Namespace="omlNamespace")]
        public Collection<string> SelectedLanes
        {
            get { return _selectedLanes; }
            set { _selectedLanes = value; }
        }

        [XmlIgnore]
        public bool SelectedLanesSpecified { get { return SelectedLanes != null && SelectedLanes.Count != 0; } }

        [System.Xml.Serialization.XmlElementAttribute("Dates")]
        public ProductObjectsDates Dates { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Operation")]
        public ProductObjectsOperation Operation { get; set; }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("LaneTypeResults", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class LaneTypeResults : IResultsObjects
    {
        [XmlIgnoreAttribute()]
        private Collection<ResultPerGradeType> _resultPerGrade;

        [XmlElement("ResultPerGrade")]
        [DescriptionAttribute("Per grade information is administrated.")]
        public Collection<ResultPerGradeType> ResultPerGrade
        {
            get { return _resultPerGrade; }
            set { _resultPerGrade = value; }
        }

        [XmlIgnore]
        public bool ResultPerGradeSpecified { get { return ResultPerGrade != null && ResultPerGrade.Count != 0; } }

        public LaneTypeResults()
        {
            _resultPerGrade = new Collection<ResultPerGradeType>();
        }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("LaneTypeSupply", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class LaneTypeSupply : ISupplyObjects
    {

        [System.Xml.Serialization.XmlElementAttribute("Property")]
        [DescriptionAttribute("General properties of the supply.")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public SupplyObjectsProperty Property { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Identification")]
        [DescriptionAttribute("Original identifications used for the Tracking and Tracing support. These fields were already available in the DOS systems and are used for printing on eggs, packages etc.")]
        public IdentificationType Identification { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("InternalIdentification")]
        [DescriptionAttribute("Identification, used for the internal administration")]
        public InternalIdentificationType InternalIdentification { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ExternalIdentification")]
        [DescriptionAttribute("Identifications for external parties.")]
        public ExternalIdentificationType ExternalIdentification { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Extra")]
        [DescriptionAttribute("Extra fields for external parties.")]
        public ExtraType Extra { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Egg")]
        [DescriptionAttribute("Egg properties.")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public EggType Egg { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Dates")]
        [DescriptionAttribute("Date properties related to the eggs.")]
        public SupplyObjectsDates Dates { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("Operation")]
        [DescriptionAttribute("Operation settings")]
        public SupplyObjectsOperation Operation { get; set; }
    }

}
