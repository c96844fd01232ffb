using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Product types.
	/// </summary>
	public interface IProductTypeService : IBaseEntityService<ProductType>
	{
	}
}
