/*
 * Exception for a missing egg grader; its three constructors pass the message and inner exception
 * to Exception.
 */
namespace Shared.Data.Exceptions
{
    public class EggGraderNotFoundException : Exception
    {
        public EggGraderNotFoundException() : base() { }
        public EggGraderNotFoundException(string message) : base(message) { }
        public EggGraderNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
