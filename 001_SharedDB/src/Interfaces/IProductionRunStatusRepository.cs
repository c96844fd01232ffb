using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Production run statuses.
	/// </summary>
	public interface IProductionRunStatusRepository : IBaseEntityRepository<ProductionRunStatus>
	{
	}
}
