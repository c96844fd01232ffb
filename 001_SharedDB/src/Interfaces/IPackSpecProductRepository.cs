/*
 * Adds two list lookups of pack spec products to the shared repository contract, one by product
 * and one by pack spec.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Products of a pack specification.
	/// </summary>
	public interface IPackSpecProductRepository : IBaseEntityRepository<PackSpecProduct>
	{
		Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null);
		Task<List<PackSpecProduct>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null);
	}
}
