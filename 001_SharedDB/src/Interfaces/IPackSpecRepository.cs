using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Pack specifications, looked up by code.
	/// </summary>
	public interface IPackSpecRepository : IBaseEntityRepository<PackSpec>
	{
		Task<PackSpec> FindByCodeAsync(string code, string[]? includes = null);
	}
}
