// Stand-in for the Serialize.Linq package (not served here): the text form ExpressionSerializer
// writes an expression's nodes in.
using Serialize.Linq.Serializers;

namespace Serialize.Linq.Interfaces
{
    public interface ISerializer
    {
        string SerializeText(ExpressionNode node);
        ExpressionNode DeserializeText(string text);
    }
}
