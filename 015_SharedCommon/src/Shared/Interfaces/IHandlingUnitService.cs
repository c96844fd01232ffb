/*
 * Declares handling unit operations beyond the base service: lookup by label code, filtered lists,
 * the last counter for a series, location and date, and the last-updated and updated-since pair
 * driven by one HandlingUnitFilter.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBHandlingUnitService; the base service members plus its own.
	/// </summary>
	public interface IHandlingUnitService : IBaseEntityService<HandlingUnit>
	{
		Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null);
		Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Takes series and location as whole entities rather than ids, together with a date, and
		/// returns the last counter as an int.
		/// </summary>
		Task<int> GetLastCounterAsync(Series series, Location location, DateTime date);
		Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false);
		Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
	}
}
