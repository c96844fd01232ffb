/*
 * Repository for EggGraderLayingHouse entities, adding a list lookup by egg grader id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IEggGraderLayingHouseRepository : IBaseEntityRepository<EggGraderLayingHouse>
	{
		Task<List<EggGraderLayingHouse>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
	}
}
