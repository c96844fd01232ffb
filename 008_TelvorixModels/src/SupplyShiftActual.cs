/*
 * Another Supply list container with a machine number, creation timestamp and version; all four
 * are required.
 */
namespace Telvorix.Models
{
	public class SupplyShiftActual
	{
		public required ulong MachineNumber { get; init; }
		public required DateTime CreationDateTime { get; init; }
		public required string Version { get; init; }
		public required List<Supply> Supplies { get; init; }
	}
}
