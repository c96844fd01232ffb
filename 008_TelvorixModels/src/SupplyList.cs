/*
 * Holds SupplyTemplate entries rather than Supply, under a machine number, creation time and
 * version.
 */
namespace Telvorix.Models
{
    public record SupplyList
	{
		public required ulong MachineNumber { get; init; }
		public required DateTime CreationDateTime { get; init; }
		public required string Version { get; init; }
		public required List<SupplyTemplate> SupplyTemplates { get; init; }
	}
}
