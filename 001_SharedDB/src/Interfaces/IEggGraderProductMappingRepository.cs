/*
 * Repository for EggGraderProductMapping entities, adding a list lookup by egg grader id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IEggGraderProductMappingRepository : IBaseEntityRepository<EggGraderProductMapping>
	{
		Task<List<EggGraderProductMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
	}
}
