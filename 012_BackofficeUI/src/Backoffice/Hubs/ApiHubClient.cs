using Shared.Client.Hubs;
using Shared.Events.Interfaces;

namespace Backoffice.Hubs
{
    /// <summary>
    /// The Backoffice keeps no local copy of the data, so the server's callbacks go straight to
    /// the event store, where the view models listen.
    /// </summary>
    public class ApiHubClient : BaseApiHubClient
    {
        public ApiHubClient(IEntityEventStore entityEventStore) : base(entityEventStore)
        {
        }
    }
}
