using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Unit of measure categories.
	/// </summary>
	public interface IUOMCategoryService : IBaseEntityService<UOMCategory>
	{
	}
}
