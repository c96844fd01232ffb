/*
 * Exception for a production order that is not found; its three constructors pass the message and
 * inner exception to Exception.
 */
namespace Shared.Data.Exceptions
{
    public class ProductionOrderNotFoundException : Exception
    {
        public ProductionOrderNotFoundException() : base() { }

        public ProductionOrderNotFoundException(string message) : base(message) { }

        public ProductionOrderNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
