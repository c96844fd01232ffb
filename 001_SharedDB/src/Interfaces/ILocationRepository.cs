/*
 * Location repository with LocationFilter overloads of GetAllAsync and GetPaginatedAsync; the
 * paginated overload names its includes parameter includeProperties.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;

namespace Shared.DB.Interfaces
{
	public interface ILocationRepository : IBaseEntityRepository<Location>
	{
		Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		Task<List<Location>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, LocationFilter? filter = null, string[]? includeProperties = null);
	}
}
