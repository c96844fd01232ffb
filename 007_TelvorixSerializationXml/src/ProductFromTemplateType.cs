using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Xml;

[Serializable]
[Description("Product made from a template")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductFromTemplateType", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductFromTemplateType : IProductFromTemplateObjects
{
    [XmlElement("General")]
    [Required(AllowEmptyStrings = true)]
    public GeneralType General { get; set; }

    [XmlElement("Property")]
    [Required(AllowEmptyStrings = true)]
    public ProductFromTemplateObjectsProperty Property { get; set; }

    [XmlElement("ExternalIdentification")]
    public ExternalIdentificationType ExternalIdentification { get; set; }

    [XmlElement("Extra")]
    public ExtraType Extra { get; set; }

    [XmlElement("Dates")]
    public ProductFromTemplateObjectsDates Dates { get; set; }

    [XmlArray("PlannedLanes")]
    [XmlArrayItem("LaneID", Namespace = "omlNamespace")]
    public Collection<string> PlannedLanes { get; set; } = new();

    [XmlIgnore]
    public bool PlannedLanesSpecified { get { return PlannedLanes != null && PlannedLanes.Count != 0; } }

    [XmlElement("Operation")]
    public ProductFromTemplateObjectsOperation Operation { get; set; }
}
