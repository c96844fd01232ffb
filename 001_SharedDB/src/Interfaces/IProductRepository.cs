/*
 * Extends the generic repository contract for products with four calls: a single lookup by
 * reference, a filtered listing, and a count and page pair for paged search.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Products, looked up by reference and narrowed by a ProductFilter.
	/// </summary>
	public interface IProductRepository : IBaseEntityRepository<Product>
	{
		Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null);
		/// <summary>
		/// This listing can include deleted rows when includeDeleted is set; the paged calls take
		/// no such flag.
		/// </summary>
		Task<List<Product>> GetAllAsync(ProductFilter? filter, string[]? includes = null, bool includeDeleted = false);
		Task<int> GetCountAsync(string? search, ProductFilter? filter);
		Task<List<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search, ProductFilter? filter, string[]? includes = null);
	}
}
