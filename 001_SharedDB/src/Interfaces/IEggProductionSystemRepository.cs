using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Egg production systems.
	/// </summary>
	public interface IEggProductionSystemRepository : IBaseEntityRepository<EggProductionSystem>
	{
	}
}
