/*
 * Lot repository with a code lookup and LotFilter overloads; its filtered GetAllAsync has no
 * includeDeleted parameter, unlike the base one.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
	public interface ILotRepository : IBaseEntityRepository<Lot>
	{
		Task<Lot?> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null);
		Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false);
		Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
	}
}
