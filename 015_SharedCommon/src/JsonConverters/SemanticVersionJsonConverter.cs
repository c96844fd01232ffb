/*
 * Reads and writes NuGet SemanticVersion values as JSON. Reading accepts null, a plain version
 * string, or an object whose "version" property holds that string. Any other shape, or text that
 * SemanticVersion.TryParse rejects, throws JsonException. Writing emits only a plain string or
 * null, so the object form is only ever read.
 */
using NuGet.Versioning;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Shared.Common.JsonConverters
{
    public class SemanticVersionJsonConverter : JsonConverter<SemanticVersion>
    {
        public override SemanticVersion Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null maps to a null version rather than an error.
            if (reader.TokenType == JsonTokenType.Null)
            {
                return null;
            }

            if (reader.TokenType == JsonTokenType.String)
            {
                // Handle the case where the version is a simple string
                string version = reader.GetString() ?? "";
                if (SemanticVersion.TryParse(version, out var semanticVersion))
                {
                    return semanticVersion;
                }
                throw new JsonException("Invalid version format.");
            }
            else if (reader.TokenType == JsonTokenType.StartObject)
            {
                // Handle the case where the JSON is {"version":"1.30.2"}
                while (reader.Read())
                {
                    if (reader.TokenType == JsonTokenType.EndObject)
                    {
                        break;
                    }

                    // Other property names and their values are stepped over one token at a time
                    // until "version" or the closing brace appears.
                    if (reader.TokenType == JsonTokenType.PropertyName && reader.GetString() == "version")
                    {
                        if (reader.Read() && reader.TokenType == JsonTokenType.String)
                        {
                            string version = reader.GetString() ?? "";
                            if (SemanticVersion.TryParse(version, out var semanticVersion))
                            {
                                // Skips any remaining properties so the reader ends on this
                                // object's EndObject, as System.Text.Json requires of a converter
                                // once Read returns.
                                while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
                                {
                                    reader.Skip();
                                }
                                return semanticVersion;
                            }
                            throw new JsonException("Invalid version format inside object.");
                        }
                    }
                }
            }

            // Also reached when an object closes without a usable "version" string, such as
            // {"ver":"1.0.0"}, because the break above only leaves the loop.
            throw new JsonException("Unexpected JSON token type for version parsing.");
        }

        public override void Write(Utf8JsonWriter writer, SemanticVersion value, JsonSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // The string form, such as 1.30.2, is what the string branch of Read parses back.
            writer.WriteStringValue(value.ToString());
        }
    }



}
