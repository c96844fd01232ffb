using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Xml;

[Serializable]
[Description("Product template")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductTemplateType", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductTemplateType : IProductTemplateObjects
{
    [XmlElement("Property")]
    [Required(AllowEmptyStrings = true)]
    public ProductTemplateObjectsProperty Property { get; set; }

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
    public string InkjetTextId { get; set; }

    [XmlElement("InkjetTextLabel")]
    public string InkjetTextLabel { get; set; }

    [XmlElement("PackPrintLayoutId")]
    [MaxLength(32)]
    public string PackPrintLayoutId { get; set; }

    [XmlArray("PlannedLanes")]
    [XmlArrayItem("LaneID", Namespace = "omlNamespace")]
    public Collection<string> PlannedLanes { get; set; } = new();

    [XmlIgnore]
    public bool PlannedLanesSpecified { get { return PlannedLanes != null && PlannedLanes.Count != 0; } }

    [XmlElement("Options")]
    public ProductTemplateOptions Options { get; set; }
}

[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductTemplateObjectsProperty", AnonymousType = true, Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductTemplateObjectsProperty
{
    [XmlElement("Name")]
    [MaxLength(32)]
    [Required(AllowEmptyStrings = true)]
    public string Name { get; set; }

    [XmlElement("Type")]
    public ProductTypeType Type { get; set; }

    [XmlElement("PackTelvorixCode")]
    public string PackTelvorixCode { get; set; }

    [XmlElement("PackageName")]
    [MaxLength(32)]
    public string PackageName { get; set; }
}

/// <summary>
/// Template options; no member of them is read by the link.
/// </summary>
[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductTemplateOptions", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductTemplateOptions
{
}
