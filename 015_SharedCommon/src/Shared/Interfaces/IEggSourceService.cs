using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Data.Entities.Models;

namespace Shared.Interfaces
{
	/// <summary>
	/// Egg sources (laying houses and suppliers) in pages.
	/// </summary>
	public interface IEggSourceService
	{
		Task<PaginatedResult<EggSource>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, EggSourceFilter? filter = null);
	}
}
