/*
 * Describes one supply entry whose identity, trace and egg-count fields are init-only, while Zones
 * and Action stay settable after construction; ZonesStr joins Zones into one string.
 */
namespace Telvorix.Models
{
	public class Supply
	{
		public required DateTime StartDateTime { get; init; }
		/// <summary>
		/// Required yet nullable: an object initializer must name it, but it may be set to null.
		/// </summary>
		public required DateTime? StopDateTime { get; init; }
		public required string Name { get; init; }
		public required string AdditionalCode { get; init; }
		public required string TraceCode1 { get; init; }
		public required string TraceCode2 { get; init; }
		public required ulong Id { get; init; }
		public required string ExternalId1 { get; init; }
		public required int ExternalId2 { get; init; }
		public required string ShedNumber { get; init; }
		public required string EggType { get; init; }
		public required DateTime LayDate { get; init; }
		public required DateTime SupplyDate { get; init; }
		public required ulong PlannedEggs { get; init; }
		public required ulong AmountOfEggs { get; init; }
		public required string TicketNumber { get; init; }
		public required string InfeedType { get; init; }
		public required List<string> Zones { get; set; }
		public string? Action { get; set; }
		public string ZonesStr
		{
			// Recomputed on each read from the current Zones, so reassigning Zones changes it; for
			// example ["A","B"] gives "A,B".
			get { return string.Join(",", Zones); }
		}
	}
}
