using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Suppliers, looked up by code and narrowed by a SupplierFilter.
	/// </summary>
	public interface ISupplierService : IBaseEntityService<Supplier>
	{
		Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null);
		Task<PaginatedResult<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, SupplierFilter? filter = null, string[]? includes = null);
	}
}
