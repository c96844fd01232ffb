using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Telvorix.Serialization.Xml;

[Description("Supply Objects")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface ISupplyObjects
{
    /// <summary>
    /// General properties of the supply.
    /// </summary>
    [Description("General properties of the supply.")]
    SupplyObjectsProperty Property { get; set; }

    /// <summary>
    /// Original identifications used for the Tracking and Tracing support. These fields were already available in the DOS systems and are used for printing on eggs, packages etc.
    /// </summary>
    [Description("Original identifications used for the Tracking and Tracing support. These fields were already available in the DOS systems and are used for printing on eggs, packages etc.")]
    IdentificationType Identification { get; set; }

    /// <summary>
    /// Identification, used for the internal administration
    /// </summary>
    [Description("Identification, used for the internal administration")]
    InternalIdentificationType InternalIdentification { get; set; }

    /// <summary>
    /// Identifications for external parties.
    /// </summary>
    [Description("Identifications for external parties.")]
    ExternalIdentificationType ExternalIdentification { get; set; }

    /// <summary>
    /// Extra fields for external parties.
    /// </summary>
    [Description("Extra fields for external parties.")]
    ExtraType Extra { get; set; }

    /// <summary>
    /// Egg properties.
    /// </summary>
    [Description("Egg properties.")]
    EggType Egg { get; set; }

    /// <summary>
    /// Date properties related to the eggs.
    /// </summary>
    [Description("Date properties related to the eggs.")]
    SupplyObjectsDates Dates { get; set; }

    /// <summary>
    /// Operation settings
    /// </summary>
    [Description("Operation settings")]
    SupplyObjectsOperation Operation { get; set; }
}
