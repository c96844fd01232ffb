using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBPackSpecMaterialService; the base service members plus its own.
	/// </summary>
	public interface IPackSpecMaterialService : IBaseEntityService<PackSpecMaterial>
	{
	}
}
