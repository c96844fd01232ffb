using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Lines of a product packaging.
	/// </summary>
	public interface IProductPackagingLineRepository : IBaseEntityRepository<ProductPackagingLine>
	{
	}
}
