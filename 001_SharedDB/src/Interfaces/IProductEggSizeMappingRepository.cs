/*
 * Adds two reads to the shared repository contract: egg size mappings for one product, and a
 * listing narrowed by an optional filter with an includeDeleted switch.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Egg sizes mapped to a product.
	/// </summary>
	public interface IProductEggSizeMappingRepository : IBaseEntityRepository<ProductEggSizeMapping>
	{
		Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[]? includes = null);
		Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter? filter, string[]? includes = null, bool includeDeleted = false);
	}
}
