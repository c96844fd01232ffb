using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggProductionSystemService; the base service members plus its own.
	/// </summary>
	public interface IEggProductionSystemService : IBaseEntityService<EggProductionSystem>
	{
	}
}
