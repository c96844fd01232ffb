/*
 * Repository for EggGraderProduct entities, adding a list lookup by egg grader id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IEggGraderProductRepository : IBaseEntityRepository<EggGraderProduct>
	{
		Task<List<EggGraderProduct>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
	}
}
