using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Bills of materials.
	/// </summary>
	public interface IBOMService : IBaseEntityService<BOM>
	{
	}
}
