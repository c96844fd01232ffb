/*
 * Groups Supply entries under a machine number, a creation timestamp and a version string.
 */
namespace Telvorix.Models
{
	public class SupplyActual
	{
		public required ulong MachineNumber { get; init; }
		public required DateTime CreationDateTime { get; init; }
		public required string Version { get; init; }
		public required List<Supply> Supplies { get; init; }
	}
}
