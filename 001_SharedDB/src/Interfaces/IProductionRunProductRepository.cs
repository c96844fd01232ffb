using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Products of a production run.
	/// </summary>
	public interface IProductionRunProductRepository : IBaseEntityRepository<ProductionRunProduct>
	{
		Task<List<ProductionRunProduct>> GetByProductionRunIdAsync(Guid productionRunId, string[]? includes = null);
	}
}
