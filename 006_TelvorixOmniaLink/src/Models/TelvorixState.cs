using Telvorix.Models;

namespace Telvorix.OmniaLink.Models;

/// <summary>
/// What the link knows of the grader: templates, active supplies and lanes, the supplies being
/// stopped or stopped, the last run/stop registration and the inkjet texts. Every list starts empty.
/// </summary>
public class TelvorixState
{
	public List<ProductTemplate> ProductTemplates { get; set; } = new();
	public List<SupplyTemplate> SupplyTemplates { get; set; } = new();
	public List<Supply> SupplyLines { get; set; } = new();
	public List<Lane> LaneLines { get; set; } = new();
	public List<Lane> StoppingLaneLines { get; set; } = new();
	public HashSet<ulong> StoppingSupplyLineIds { get; set; } = new();
	public HashSet<ulong> StoppedSupplyLineIds { get; set; } = new();
	public StopData? StopData { get; set; }
	public List<InkjetText> InkjetTexts { get; set; } = new();
}
