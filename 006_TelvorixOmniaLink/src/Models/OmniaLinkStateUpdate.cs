using Telvorix.Models;

namespace Telvorix.OmniaLink.Models;

/// <summary>
/// One change read from the grader's files: each section holds the contents of one file type, or null
/// when the update did not include that file.
/// </summary>
public class OmniaLinkStateUpdate
{
	public DateTime Timestamp { get; set; }
	public SupplyList? SupplyList { get; set; }
	public ProductList? ProductList { get; set; }
	public SupplyActual? SupplyActual { get; set; }
	public SupplyShiftActual? SupplyShiftActual { get; set; }
	public SupplyHistory? SupplyHistory { get; set; }
	public LaneActual? LaneActual { get; set; }
	public LaneHistory? LaneHistory { get; set; }
	public StopDataList? StopDataList { get; set; }
	public List<InkjetText>? InkjetTextList { get; set; }
}
