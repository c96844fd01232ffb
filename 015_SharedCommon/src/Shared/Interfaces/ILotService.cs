using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBLotService; the base service members plus its own.
	/// </summary>
	public interface ILotService : IBaseEntityService<Lot>
	{
		Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null);
		Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false);
		Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
	}
}
