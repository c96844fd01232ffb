using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Egg sizes.
	/// </summary>
	public interface IEggSizeRepository : IBaseEntityRepository<EggSize>
	{
	}
}
