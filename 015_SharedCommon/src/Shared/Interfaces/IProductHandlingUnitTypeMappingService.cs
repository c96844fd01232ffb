using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBProductHandlingUnitTypeMappingService; the base service members plus its own.
	/// </summary>
	public interface IProductHandlingUnitTypeMappingService : IBaseEntityService<ProductHandlingUnitTypeMapping>
	{
		Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
	}
}
