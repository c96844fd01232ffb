/*
 * Handling unit repository adding a lookup by label code and HandlingUnitFilter overloads of the
 * list, last-updated and updated-since queries.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
	public interface IHandlingUnitRepository : IBaseEntityRepository<HandlingUnit>
	{
		Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null);
		Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false);
		Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Takes full Series and Location entities rather than ids, plus a date, and returns a
		/// plain int.
		/// </summary>
		Task<int> GetLastCounterAsync(Series series, Location location, DateTime date);
	}
}
