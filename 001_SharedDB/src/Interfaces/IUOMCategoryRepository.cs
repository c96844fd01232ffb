using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Unit of measure categories.
	/// </summary>
	public interface IUOMCategoryRepository : IBaseEntityRepository<UOMCategory>
	{
	}
}
