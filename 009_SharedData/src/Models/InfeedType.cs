/*
 * Pairs a string Id with a Name; both must be set when an instance is created.
 */
namespace Shared.Data.Models
{
    public class InfeedType
    {
        public required string Id;
        public required string Name;
    }
}
