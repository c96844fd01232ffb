using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Products, looked up by reference and narrowed by a ProductFilter.
	/// </summary>
	public interface IProductService : IBaseEntityService<Product>
	{
		Task<List<Product>> GetAllAsync(ProductFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includes = null);
		Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null);
	}
}
