/*
 * EggGrader repository adding a nullable lookup by code string.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IEggGraderRepository : IBaseEntityRepository<EggGrader>
	{
		Task<EggGrader?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
