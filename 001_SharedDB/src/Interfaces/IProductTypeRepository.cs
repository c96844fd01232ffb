using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Product types.
	/// </summary>
	public interface IProductTypeRepository : IBaseEntityRepository<ProductType>
	{
	}
}
