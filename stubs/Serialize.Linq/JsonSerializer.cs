// Stand-in for the Serialize.Linq package (not served here): expression nodes as JSON text.
using Serialize.Linq.Interfaces;

namespace Serialize.Linq.Serializers
{
    public class JsonSerializer : ISerializer
    {
        public string SerializeText(ExpressionNode node) => System.Text.Json.JsonSerializer.Serialize(node);

        public ExpressionNode DeserializeText(string text) =>
            System.Text.Json.JsonSerializer.Deserialize<ExpressionNode>(text) ?? throw new NotSupportedException("Expressão vazia.");
    }
}
