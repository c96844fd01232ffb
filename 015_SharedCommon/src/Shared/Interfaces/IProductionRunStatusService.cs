using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBProductionRunStatusService; the base service members plus its own.
	/// </summary>
	public interface IProductionRunStatusService : IBaseEntityService<ProductionRunStatus>
	{
	}
}
