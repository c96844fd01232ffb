namespace Telvorix.Serialization.Xml {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    using System.CodeDom.Compiler;
    using System;
    using System.ComponentModel;


    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("ProductFromTemplateImport", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute("ProductFromTemplateImport", Namespace="omlNamespace")]
    public class ProductFromTemplateImport
    {
        [XmlIgnoreAttribute()]
        private Collection<ProductFromTemplateType> _product;

        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElementAttribute("FileProperties")]
        public FilePropertiesType FileProperties { get; set; }

        [XmlElement("Product")]
        public Collection<ProductFromTemplateType> Product
        {
            get { return _product; }
            set { _product = value; }
        }

        [XmlIgnore]
        public bool ProductSpecified { get { return Product != null && Product.Count != 0; } }

        public ProductFromTemplateImport()
        {
            _product = new Collection<ProductFromTemplateType>();
        }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("ProductFromTemplateObjectsDates", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class ProductFromTemplateObjectsDates
    {

        [System.Xml.Serialization.XmlElementAttribute("BestBeforeDate", DataType="date")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public System.DateTime BestBeforeDateValue { get; set; }

        [XmlIgnore]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool BestBeforeDateValueSpecified { get; set; }

        [XmlIgnore]
        public System.DateTime? BestBeforeDate
        {
            get
            {
                if (this.BestBeforeDateValueSpecified) return new System.DateTime?(BestBeforeDateValue); else return null;
            }
            set
            {
                this.BestBeforeDateValue = value.GetValueOrDefault();
                this.BestBeforeDateValueSpecified = value.HasValue;
            }
        }

        [XmlElement("BestBeforeDate2", DataType="date")]
        [DescriptionAttribute("Second bestbefore date")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public System.DateTime BestBeforeDate2Value { get; set; }

        [XmlIgnore]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool BestBeforeDate2ValueSpecified { get; set; }

        [XmlIgnore]
        public System.DateTime? BestBeforeDate2
        {
            get
            {
                if (this.BestBeforeDate2ValueSpecified) return new System.DateTime?(BestBeforeDate2Value); else return null;
            }
            set
            {
                this.BestBeforeDate2Value = value.GetValueOrDefault();
                this.BestBeforeDate2ValueSpecified = value.HasValue;
            }
        }

        [XmlElement("BestBeforeDate3", DataType="date")]
        [DescriptionAttribute("In the MMI called the \"Fresh\" date")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public System.DateTime BestBeforeDate3Value { get; set; }

        [XmlIgnore]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool BestBeforeDate3ValueSpecified { get; set; }

        [XmlIgnore]
        public System.DateTime? BestBeforeDate3
        {
            get
            {
                if (this.BestBeforeDate3ValueSpecified) return new System.DateTime?(BestBeforeDate3Value); else return null;
            }
            set
            {
                this.BestBeforeDate3Value = value.GetValueOrDefault();
                this.BestBeforeDate3ValueSpecified = value.HasValue;
            }
        }

        [XmlElement("BestBeforeDate4", DataType="date")]
        [DescriptionAttribute("In the MMI called the \"display until\" date.")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public System.DateTime BestBeforeDate4Value { get; set; }

        [XmlIgnore]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool BestBeforeDate4ValueSpecified { get; set; }

        [XmlIgnore]
        public System.DateTime? BestBeforeDate4
        {
            get
            {
                if (this.BestBeforeDate4ValueSpecified) return new System.DateTime?(BestBeforeDate4Value); else return null;
            }
            set
            {
                this.BestBeforeDate4Value = value.GetValueOrDefault();
                this.BestBeforeDate4ValueSpecified = value.HasValue;
            }
        }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("ProductFromTemplateObjectsOperation", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class ProductFromTemplateObjectsOperation
    {

        [System.Xml.Serialization.XmlElementAttribute("AmountOfEggs")]
        public string AmountOfEggs { get; set; }

        [XmlElement("Memo")]
        public ProductFromTemplateObjectsOperationMemo Memo { get; set; }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("ProductFromTemplateObjectsOperationMemo", Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class ProductFromTemplateObjectsOperationMemo : ILabelProperties
    {

        [System.Xml.Serialization.XmlTextAttribute()]
        [System.ComponentModel.DataAnnotations.MaxLengthAttribute(255)]
        public string Value { get; set; }
    }

    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("ProductFromTemplateObjectsProperty", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    public class ProductFromTemplateObjectsProperty
    {

        [System.Xml.Serialization.XmlElementAttribute("Name")]
        [System.ComponentModel.DataAnnotations.MaxLengthAttribute(32)]
        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [DescriptionAttribute("Name of the product.")]
        public string Name { get; set; }
    }
}
