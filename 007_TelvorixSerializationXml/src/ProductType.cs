using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Xml;

[Serializable]
[Description("Product")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductType", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductType : IProductObjects
{
    [XmlElement("General")]
    [Required(AllowEmptyStrings = true)]
    [Description("General information")]
    public GeneralType General { get; set; }

    [XmlElement("Property")]
    [Required(AllowEmptyStrings = true)]
    public ProductObjectsProperty Property { get; set; }

    [XmlElement("InternalIdentification")]
    [Required(AllowEmptyStrings = true)]
    public InternalIdentificationType InternalIdentification { get; set; }

    [XmlElement("ExternalIdentification")]
    public ExternalIdentificationType ExternalIdentification { get; set; }

    [XmlElement("Extra")]
    public ExtraType Extra { get; set; }

    [XmlArray("SelectedGrades")]
    [XmlArrayItem("GradeID", Namespace = "omlNamespace")]
    [Required(AllowEmptyStrings = true)]
    public Collection<SelectedGradesTypeGradeId> SelectedGrades { get; set; } = new();

    [XmlElement("InkjetTextId")]
    public object InkjetTextId { get; set; }

    [XmlElement("InkjetTextLabel")]
    [MaxLength(32)]
    public string InkjetTextLabel { get; set; }

    [XmlElement("PackPrintLayoutId")]
    [MaxLength(32)]
    public string PackPrintLayoutId { get; set; }

    [XmlArray("SelectedLanes")]
    [XmlArrayItem("LaneID", Namespace = "omlNamespace")]
    public Collection<string> SelectedLanes { get; set; } = new();

    [XmlIgnore]
    public bool SelectedLanesSpecified { get { return SelectedLanes != null && SelectedLanes.Count != 0; } }

    [XmlElement("Dates")]
    public ProductObjectsDates Dates { get; set; }

    [XmlElement("Operation")]
    public ProductObjectsOperation Operation { get; set; }
}

[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductObjectsProperty", AnonymousType = true, Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductObjectsProperty
{
    [XmlElement("Name")]
    [MaxLength(32)]
    [Required(AllowEmptyStrings = true)]
    [Description("Name of the product.")]
    public string Name { get; set; }

    [XmlElement("Type")]
    public ProductTypeType Type { get; set; }

    [XmlElement("PackageName")]
    [MaxLength(32)]
    public string PackageName { get; set; }
}

[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductObjectsDates", AnonymousType = true, Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductObjectsDates
{
    [XmlElement("BestBeforeDate", DataType = "date")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public DateTime BestBeforeDateValue { get; set; }

    [XmlIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool BestBeforeDateValueSpecified { get; set; }

    [XmlIgnore]
    public DateTime? BestBeforeDate
    {
        get { return BestBeforeDateValueSpecified ? BestBeforeDateValue : null; }
        set
        {
            BestBeforeDateValue = value.GetValueOrDefault();
            BestBeforeDateValueSpecified = value.HasValue;
        }
    }
}

[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductObjectsOperation", AnonymousType = true, Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductObjectsOperation
{
    [XmlElement("AmountOfEggs")]
    public string AmountOfEggs { get; set; }
}
