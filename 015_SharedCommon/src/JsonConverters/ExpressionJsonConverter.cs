/*
 * Lets System.Text.Json carry LINQ expression trees. Each tree is turned into Serialize.Linq JSON
 * text, and that text is written as a single JSON string value. Reading reverses this. A new
 * Serialize.Linq serializer is built on every call, so no state is kept between conversions.
 */
using Serialize.Linq.Serializers;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using Serialize.Linq.Interfaces;

namespace Shared.Common.JsonConverters
{
    public class ExpressionJsonConverter : JsonConverter<Expression>
    {
        /// <summary>
        /// Widened so that subclasses such as LambdaExpression also use this converter, not only
        /// the exact Expression base type.
        /// </summary>
        public override bool CanConvert(Type typeToConvert) => typeof(Expression).IsAssignableFrom(typeToConvert);

        public override Expression Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Expects a string token. A JSON null token becomes an empty string before it is
            // deserialized.
            string serializedExpression = reader.GetString() ?? "";
            return DeserializeExpression(serializedExpression);
        }

        public override void Write(Utf8JsonWriter writer, Expression value, JsonSerializerOptions options)
        {
            var serializedExpression = SerializeExpression(value);
            writer.WriteStringValue(serializedExpression);
        }


        private string SerializeExpression(Expression expression)
        {
            var serializer = new ExpressionSerializer(new Serialize.Linq.Serializers.JsonSerializer());
            return serializer.SerializeText(expression);
        }


        private Expression DeserializeExpression(string serializedExpression)
        {
            var serializer = new ExpressionSerializer(new Serialize.Linq.Serializers.JsonSerializer());
            return serializer.DeserializeText(serializedExpression);
        }
    }

}
