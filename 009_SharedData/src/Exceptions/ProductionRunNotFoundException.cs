/*
 * Exception for a production run that is not found; its three constructors pass the message and
 * inner exception to Exception.
 */
namespace Shared.Data.Exceptions
{
    public class ProductionRunNotFoundException : Exception
    {
        public ProductionRunNotFoundException() : base() { }

        public ProductionRunNotFoundException(string message) : base(message) { }

        public ProductionRunNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
