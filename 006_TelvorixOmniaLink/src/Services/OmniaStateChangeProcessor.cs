using Telvorix.OmniaLink.Models;

namespace Telvorix.OmniaLink.Services;

/// <summary>
/// The one step every update of a data source passes before it reaches listeners. Updates are handed
/// on as read: the state manager itself compares each section with the state it holds.
/// </summary>
public class OmniaStateChangeProcessor
{
	public OmniaLinkStateUpdate Process(OmniaLinkStateUpdate update)
	{
		return update;
	}
}
