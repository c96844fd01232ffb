using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Locations; GetAllAsync narrows by a LocationFilter.
	/// </summary>
	public interface ILocationService : IBaseEntityService<Location>
	{
		Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
	}
}
