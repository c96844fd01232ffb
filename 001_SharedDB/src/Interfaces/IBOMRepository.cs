/*
 * Repository for BOM entities, adding a list lookup by product id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IBOMRepository : IBaseEntityRepository<BOM>
	{
		Task<List<BOM>> GetByProductIdAsync(Guid productId, string[]? includes = null);
	}
}
