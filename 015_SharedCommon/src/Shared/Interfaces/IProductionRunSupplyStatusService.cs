using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBProductionRunSupplyStatusService; the base service members plus its own.
	/// </summary>
	public interface IProductionRunSupplyStatusService : IBaseEntityService<ProductionRunSupplyStatus>
	{
	}
}
