using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Production states.
	/// </summary>
	public interface IProductionStateRepository : IBaseEntityRepository<ProductionState>
	{
	}
}
