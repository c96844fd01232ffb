using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBProductEggSizeMappingService; the base service members plus its own.
	/// </summary>
	public interface IProductEggSizeMappingService : IBaseEntityService<ProductEggSizeMapping>
	{
		Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null);
		Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false);
	}
}
