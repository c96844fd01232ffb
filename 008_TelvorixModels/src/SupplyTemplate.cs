/*
 * Carries the name, trace, external-id, shed and egg-type fields of Supply without its timestamps,
 * counts, Id or zones, all init-only and required.
 */
namespace Telvorix.Models
{
	public class SupplyTemplate
	{
		public required string Name { get; init; }
		public required string AdditionalCode { get; init; }
		public required string TraceCode1 { get; init; }
		public required string TraceCode2 { get; init; }
		public required string ExternalId1 { get; init; }
		public required int ExternalId2 { get; init; }
		public required string ShedNumber { get; init; }
		public required string EggType { get; init; }
	}
}
