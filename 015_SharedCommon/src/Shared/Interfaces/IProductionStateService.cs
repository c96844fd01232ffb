using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBProductionStateService; the base service members plus its own.
	/// </summary>
	public interface IProductionStateService : IBaseEntityService<ProductionState>
	{
	}
}
