using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Document series, looked up by code.
	/// </summary>
	public interface ISeriesService : IBaseEntityService<Series>
	{
		Task<Series?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
