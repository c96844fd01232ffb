using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Xml;

/// <summary>
/// A stop reason of the StopDataLegend, shaped like CategoryType.
/// </summary>
[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ReasonType", Namespace = "omlNamespace")]
[System.ComponentModel.DesignerCategory("code")]
public class ReasonType
{
    [XmlElement("ID")]
    [Required(AllowEmptyStrings = true)]
    public int Id { get; set; }

    [XmlElement("Description")]
    [Required(AllowEmptyStrings = true)]
    public string Description { get; set; }
}
