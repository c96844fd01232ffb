// Stand-in for the Serialize.Linq package (not served here): turns an expression tree into text
// and back, for the expressions the programs send over the API (order keys such as c => c.Name):
// lambdas, parameters, member access, unary and binary operators and constants. Types travel by
// assembly-qualified name.
using System.Linq.Expressions;
using Serialize.Linq.Interfaces;

namespace Serialize.Linq.Serializers
{
    /// <summary>One node of an expression tree: its kind, its type, a member or parameter name,
    /// a constant's value as JSON, and its operands in order.</summary>
    public record ExpressionNode(ExpressionType NodeType, string Type, string? Name = null, string? Value = null, List<ExpressionNode?>? Operands = null);

    public class ExpressionSerializer
    {
        private readonly ISerializer _serializer;

        public ExpressionSerializer(ISerializer serializer)
        {
            _serializer = serializer;
        }

        public string SerializeText(Expression expression) => _serializer.SerializeText(ToNode(expression)!);

        public Expression DeserializeText(string text) => FromNode(_serializer.DeserializeText(text), new Dictionary<string, ParameterExpression>())!;

        private static string TypeName(Type type) => type.AssemblyQualifiedName!;

        /// <summary>
        /// Any other node kind, such as a method call, a new expression or a conditional, throws
        /// NotSupportedException in this stub, whereas Serialize.Linq serializes those as well.
        /// </summary>
        private static ExpressionNode? ToNode(Expression? expression) => expression switch
        {
            null => null,
            LambdaExpression lambda => new(lambda.NodeType, TypeName(lambda.Type), Operands: [ToNode(lambda.Body), .. lambda.Parameters.Select(ToNode)]),
            ParameterExpression parameter => new(parameter.NodeType, TypeName(parameter.Type), parameter.Name),
            MemberExpression member => new(member.NodeType, TypeName(member.Member.DeclaringType!), member.Member.Name, Operands: [ToNode(member.Expression)]),
            UnaryExpression unary => new(unary.NodeType, TypeName(unary.Type), Operands: [ToNode(unary.Operand)]),
            BinaryExpression binary => new(binary.NodeType, TypeName(binary.Type), Operands: [ToNode(binary.Left), ToNode(binary.Right)]),
            ConstantExpression constant => new(constant.NodeType, TypeName(constant.Type), Value: System.Text.Json.JsonSerializer.Serialize(constant.Value, constant.Type)),
            _ => throw new NotSupportedException($"Expressão não suportada: {expression.NodeType}")
        };

        private static Expression? FromNode(ExpressionNode? node, Dictionary<string, ParameterExpression> parameters)
        {
            if (node is null) return null;
            var type = Type.GetType(node.Type, throwOnError: true)!;
            var operands = node.Operands ?? [];
            switch (node.NodeType)
            {
                case ExpressionType.Lambda:
                    var lambdaParameters = operands.Skip(1).Select(p => (ParameterExpression)FromNode(p, parameters)!).ToList();
                    return Expression.Lambda(type, FromNode(operands[0], parameters)!, lambdaParameters);
                case ExpressionType.Parameter:
                    var name = node.Name ?? "";
                    if (!parameters.TryGetValue(name, out var parameter))
                        parameters[name] = parameter = Expression.Parameter(type, node.Name);
                    return parameter;
                case ExpressionType.MemberAccess:
                    var member = type.GetMember(node.Name!).First();
                    return Expression.MakeMemberAccess(FromNode(operands[0], parameters), member);
                case ExpressionType.Constant:
                    return Expression.Constant(System.Text.Json.JsonSerializer.Deserialize(node.Value ?? "null", type), type);
            }
            if (operands.Count == 1)
                return Expression.MakeUnary(node.NodeType, FromNode(operands[0], parameters)!, type);
            if (operands.Count == 2)
                return Expression.MakeBinary(node.NodeType, FromNode(operands[0], parameters)!, FromNode(operands[1], parameters)!);
            throw new NotSupportedException($"Expressão não suportada: {node.NodeType}");
        }
    }
}
