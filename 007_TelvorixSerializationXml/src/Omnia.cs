namespace Telvorix.Serialization.Xml {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    using System.CodeDom.Compiler;
    using System;
    using System.ComponentModel;


    [SerializableAttribute()]
    [DescriptionAttribute("This is the ROOT of the OML powerd by Telvorix b.v.")]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("Omnia", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute("Omnia", Namespace="omlNamespace")]
    public class Omnia
    {
        [XmlIgnoreAttribute()]
        private Collection<SupplyType> _supply;

        [XmlIgnoreAttribute()]
        private Collection<ProductType> _product;

        [XmlIgnoreAttribute()]
        private Collection<LaneType> _lane;

        [System.Xml.Serialization.XmlElementAttribute("FileProperties")]
        [DescriptionAttribute("The File Properties (footer)")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public FilePropertiesType FileProperties { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ContentSettings")]
        [DescriptionAttribute("The Content Settings (settings)")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public ContentSettingsType ContentSettings { get; set; }

        [XmlElement("Supply")]
        [DescriptionAttribute("Supply information")]
        public Collection<SupplyType> Supply
        {
            get { return _supply; }
            set { _supply = value; }
        }

        [XmlIgnore]
        public bool SupplySpecified { get { return this.Supply != null && this.Supply.Count != 0; } }

        public Omnia()
        {
            _supply = new Collection<SupplyType>();
            _product = new Collection<ProductType>();
            _lane = new Collection<LaneType>();
        }

        [XmlElement("Product")]
        [DescriptionAttribute("Product information")]
        public Collection<ProductType> Product
        {
            get { return _product; }
            set { _product = value; }
        }

        [XmlIgnore]
        public bool ProductSpecified { get { return Product != null && Product.Count != 0; } }

        [XmlElement("Lane")]
        [DescriptionAttribute("Lane information")]
        public Collection<LaneType> Lane
        {
            get { return _lane; }
            set { _lane = value; }
        }

        [XmlIgnore]
        public bool LaneSpecified { get { return Lane != null && Lane.Count != 0; } }
    }

    [SerializableAttribute()]
    [DescriptionAttribute("Count results for a period")]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("PeriodResultsType", Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class PeriodResultsType
    {
        [XmlIgnoreAttribute()]
        private Collection<GradeIdxTotalType> _resultPerGrade;

        [XmlIgnoreAttribute()]
        private Collection<ResultPerLaneType> _resultPerLane;

        [XmlIgnoreAttribute()]
        private Collection<ResultBypassPerGradeType> _resultBypassPerGrade;

        [XmlIgnoreAttribute()]
        private Collection<GradeIdxTotalType> _resultEndLaneEggsPerGrade;

        [XmlIgnoreAttribute()]
        private Collection<GradeIdxTotalType> _resultUnlockedEggsPerGrade;

        [XmlElement("ResultPerGrade")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<GradeIdxTotalType> ResultPerGrade
        {
            get { return _resultPerGrade; }
            set { _resultPerGrade = value; }
        }

        public PeriodResultsType()
        {
            _resultPerGrade = new Collection<GradeIdxTotalType>();
            _resultPerLane = new Collection<ResultPerLaneType>();
            _resultBypassPerGrade = new Collection<ResultBypassPerGradeType>();
            _resultEndLaneEggsPerGrade = new Collection<GradeIdxTotalType>();
            _resultUnlockedEggsPerGrade = new Collection<GradeIdxTotalType>();
        }

        [XmlElement("ResultPerLane")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<ResultPerLaneType> ResultPerLane
        {
            get { return _resultPerLane; }
            set { _resultPerLane = value; }
        }

        [XmlElement("ResultBypassPerGrade")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<ResultBypassPerGradeType> ResultBypassPerGrade
        {
            get { return _resultBypassPerGrade; }
            set { _resultBypassPerGrade = value; }
        }

        [XmlElement("ResultEndLaneEggsPerGrade")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<GradeIdxTotalType> ResultEndLaneEggsPerGrade
        {
            get { return _resultEndLaneEggsPerGrade; }
            set { _resultEndLaneEggsPerGrade = value; }
        }

        [XmlElement("ResultUnlockedEggsPerGrade")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<GradeIdxTotalType> ResultUnlockedEggsPerGrade
        {
            get { return _resultUnlockedEggsPerGrade; }
            set { _resultUnlockedEggsPerGrade = value; }
        }
    }

    [SerializableAttribute()]
    [DescriptionAttribute("Data collected for every period")]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("PeriodType", Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class PeriodType
    {
        [XmlIgnoreAttribute()]
        private Collection<GradeNameType> _gradeNames;

        [System.Xml.Serialization.XmlElementAttribute("General")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public GeneralType General { get; set; }

        [XmlElement("GradeNames")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public Collection<GradeNameType> GradeNames
        {
            get { return _gradeNames; }
            set { _gradeNames = value; }
        }

        public PeriodType()
        {
            _gradeNames = new Collection<GradeNameType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Results")]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        public PeriodResultsType Results { get; set; }
    }

}
