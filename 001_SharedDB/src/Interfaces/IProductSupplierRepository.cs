using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Suppliers of a product.
	/// </summary>
	public interface IProductSupplierRepository : IBaseEntityRepository<ProductSupplier>
	{
	}
}
