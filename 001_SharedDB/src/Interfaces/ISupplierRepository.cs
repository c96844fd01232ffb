using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Suppliers, looked up by code and narrowed by a SupplierFilter.
	/// </summary>
	public interface ISupplierRepository : IBaseEntityRepository<Supplier>
	{
		Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null);
		Task<int> GetCountAsync(string? search, SupplierFilter? filter);
		Task<List<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search, SupplierFilter? filter, string[]? includes = null);
	}
}
