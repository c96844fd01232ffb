/*
 * Carries one progress update: a percentage and message, optionally with step counts or an
 * indeterminate flag.
 */
namespace Shared.Common.Common
{
	public class ProgressReport
	{
		public int Percentage { get; set; }
		public string Message { get; set; } = string.Empty;
		public bool IsIndeterminate { get; set; } = false;
		public int? CurrentStep { get; set; } = null;
		public int? TotalSteps { get; set; } = null;

	}
}
