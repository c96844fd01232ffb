using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Telvorix.Serialization.Xml;

[Description("Product Objects")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface IProductFromTemplateObjects
{
    ProductFromTemplateObjectsProperty Property { get; set; }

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

    ProductFromTemplateObjectsDates Dates { get; set; }
    Collection<string> PlannedLanes { get; set; }
    ProductFromTemplateObjectsOperation Operation { get; set; }
}
