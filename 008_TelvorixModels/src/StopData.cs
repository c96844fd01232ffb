/*
 * Carries one stop record as init-only properties set at construction: a category and reason,
 * three timestamps, and counts kept as strings.
 */
namespace Telvorix.Models
{
	public class StopData
	{
		public required string Category { get; init; }
		public required string Reason { get; init; }
		public required DateTime StartTimeStop { get; init; }
		public required DateTime StopTimeStop { get; init; }
		public required DateTime StartTimeRun { get; init; }
		public required string EggCount { get; init; }
		public required string CarrierCount { get; init; }
		public required string StopRegistrationType { get; init; }
	}
}
