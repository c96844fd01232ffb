/*
 * Adds one listing of product handling unit type mappings to the shared repository contract,
 * narrowed by an optional filter, with optional includes and an includeDeleted switch.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Handling unit types allowed per product.
	/// </summary>
	public interface IProductHandlingUnitTypeMappingRepository : IBaseEntityRepository<ProductHandlingUnitTypeMapping>
	{
		Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter filter = null, string[]? includes = null, bool includeDeleted = false);
	}
}
