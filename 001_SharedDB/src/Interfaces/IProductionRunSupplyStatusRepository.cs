using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Production run supply statuses.
	/// </summary>
	public interface IProductionRunSupplyStatusRepository : IBaseEntityRepository<ProductionRunSupplyStatus>
	{
	}
}
