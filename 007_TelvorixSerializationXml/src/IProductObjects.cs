using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Telvorix.Serialization.Xml;

[Description("Product Objects")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface IProductObjects
{
    /// <summary>
    /// General properties
    /// </summary>
    [Description("General properties")]
    ProductObjectsProperty Property { get; set; }

    /// <summary>
    /// Identification, used for internal administration.
    /// </summary>
    [Description("Identification, used for internal administration.")]
    InternalIdentificationType InternalIdentification { get; set; }

    /// <summary>
    /// Identiification for external parties.
    /// </summary>
    [Description("Identiification for external parties.")]
    ExternalIdentificationType ExternalIdentification { get; set; }

    /// <summary>
    /// Extra fields for external parties.
    /// </summary>
    [Description("Extra fields for external parties.")]
    ExtraType Extra { get; set; }

    /// <summary>
    /// The grades which were used in this product.
    /// </summary>
    [Description("The grades which were used in this product.")]
    Collection<SelectedGradesTypeGradeId> SelectedGrades { get; set; }

    /// <summary>
    /// Internal identification
    /// </summary>
    [Description("Internal identification")]
    object InkjetTextId { get; set; }

    /// <summary>
    /// Name of the inkjet text
    /// </summary>
    [Description("Name of the inkjet text")]
    [MaxLength(32)]
    string InkjetTextLabel { get; set; }

    /// <summary>
    /// Internal identification
    /// </summary>
    [Description("Internal identification")]
    [MaxLength(32)]
    string PackPrintLayoutId { get; set; }

    Collection<string> SelectedLanes { get; set; }

    ProductObjectsDates Dates { get; set; }
    ProductObjectsOperation Operation { get; set; }
}
