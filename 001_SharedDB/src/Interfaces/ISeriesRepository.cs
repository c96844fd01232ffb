using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Document series, looked up by code.
	/// </summary>
	public interface ISeriesRepository : IBaseEntityRepository<Series>
	{
		Task<Series?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
