using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Telvorix.Serialization.Xml;

[Description("Results Objects")]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
public interface IResultsObjects
{
    /// <summary>
    /// Per grade information is administrated.
    /// </summary>
    [Description("Per grade information is administrated.")]
    Collection<ResultPerGradeType> ResultPerGrade { get; set; }
}
