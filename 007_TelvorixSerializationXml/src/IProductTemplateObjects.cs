using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Telvorix.Serialization.Xml;

[Description("Product Objects")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface IProductTemplateObjects
{
    ProductTemplateObjectsProperty Property { get; set; }
    InternalIdentificationType InternalIdentification { get; set; }
    ExternalIdentificationType ExternalIdentification { get; set; }
    ExtraType Extra { get; set; }
    Collection<SelectedGradesTypeGradeId> SelectedGrades { get; set; }

    /// <summary>
    /// An internal (Omnia) identification.
    /// </summary>
    [Description("An internal (Omnia) identification.")]
    string InkjetTextId { get; set; }

    /// <summary>
    /// The name of the inkjettext label
    /// </summary>
    [Description("The name of the inkjettext label")]
    string InkjetTextLabel { get; set; }

    [MaxLength(32)]
    string PackPrintLayoutId { get; set; }

    Collection<string> PlannedLanes { get; set; }

    ProductTemplateOptions Options { get; set; }
}
