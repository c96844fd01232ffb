/*
 * Repository for BOMLine entities, adding a list lookup by BOM id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IBOMLineRepository : IBaseEntityRepository<BOMLine>
	{
		Task<List<BOMLine>> GetByBOMIdAsync(Guid bomId, string[]? includes = null);
	}
}
