using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBCountryService; the base service members plus its own.
	/// </summary>
	public interface ICountryService : IBaseEntityService<Country>
	{
		Task<Country?> FindByIso2Async(string iso2, string[]? includes = null);
	}
}
