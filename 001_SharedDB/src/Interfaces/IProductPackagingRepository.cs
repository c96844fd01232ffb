using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Product packagings.
	/// </summary>
	public interface IProductPackagingRepository : IBaseEntityRepository<ProductPackaging>
	{
	}
}
