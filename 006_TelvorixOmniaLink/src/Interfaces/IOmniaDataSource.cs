/*
 * Contract for sources that raise an initial state, then updates, once started.
 */
using Telvorix.OmniaLink.Models;

namespace Telvorix.OmniaLink.Interfaces;

public interface IOmniaDataSource
{
	public event EventHandler<OmniaLinkStateUpdate>? StateUpdated;
	public event EventHandler<OmniaLinkStateUpdate>? InitialState;
	public void Start();
}
