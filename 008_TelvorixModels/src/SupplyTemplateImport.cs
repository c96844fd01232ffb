/*
 * Record wrapping Supply entries under a machine header; its equality compares Supplies by list
 * reference, not by contents.
 */
namespace Telvorix.Models
{
	public record SupplyTemplateImport
	{
		public required ulong MachineNumber { get; init; }
		public required DateTime CreationDateTime { get; init; }
		public required string Version { get; init; }
		public required List<Supply> Supplies { get; init; }
	}
}
