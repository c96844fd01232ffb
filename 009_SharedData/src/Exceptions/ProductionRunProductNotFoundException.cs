/*
 * Exception for a production run product that is not found; its three constructors pass the
 * message and inner exception to Exception.
 */
namespace Shared.Data.Exceptions
{
    public class ProductionRunProductNotFoundException : Exception
    {
        public ProductionRunProductNotFoundException() : base() { }

        public ProductionRunProductNotFoundException(string message) : base(message) { }

        public ProductionRunProductNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
