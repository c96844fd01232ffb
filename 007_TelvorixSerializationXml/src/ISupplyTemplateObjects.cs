using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Telvorix.Serialization.Xml;

[Description("Supply Objects")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface ISupplyTemplateObjects
{
    SupplyTemplateObjectsProperty Property { get; set; }
    IdentificationType Identification { get; set; }
    InternalIdentificationType InternalIdentification { get; set; }
    ExternalIdentificationType ExternalIdentification { get; set; }
    ExtraType Extra { get; set; }
    EggType Egg { get; set; }
    SupplyTemplateOptions Options { get; set; }
}
