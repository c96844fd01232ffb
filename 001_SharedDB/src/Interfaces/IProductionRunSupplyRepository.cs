using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Supplies of a production run.
	/// </summary>
	public interface IProductionRunSupplyRepository : IBaseEntityRepository<ProductionRunSupply>
	{
		Task<List<ProductionRunSupply>> GetByProductionRunIdAsync(Guid productionRunId, string[]? includes = null);
	}
}
