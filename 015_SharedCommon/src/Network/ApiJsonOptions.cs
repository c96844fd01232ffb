using System.Text.Json;
using System.Text.Json.Serialization;
using Shared.Common.JsonConverters;

namespace Shared.Common.Network;

/// <summary>
/// The JSON settings both ends of the API hub use: entities carry navigations both ways, so cycles
/// are cut; tuples (the login result) travel by their fields; versions travel as strings, and
/// expressions (the order keys of the paged and navigated lists) as text.
/// </summary>
public static class ApiJsonOptions
{
    public static JsonSerializerOptions Configure(JsonSerializerOptions options)
    {
        options.ReferenceHandler = ReferenceHandler.IgnoreCycles;
        options.IncludeFields = true;
        options.Converters.Add(new SemanticVersionJsonConverter());
        options.Converters.Add(new ExpressionJsonConverter());
        return options;
    }
}
