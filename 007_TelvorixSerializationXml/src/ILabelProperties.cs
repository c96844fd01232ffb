using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Telvorix.Serialization.Xml;

/// <summary>
/// Marks the single-value element classes (a value held as XmlText) that can be shown as a label field.
/// </summary>
[Description("Label properties")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface ILabelProperties
{
}
