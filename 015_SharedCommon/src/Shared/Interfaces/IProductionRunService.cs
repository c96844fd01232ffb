/*
 * Declares production run operations beyond the base service: finding unfinished runs, saving run
 * products and supplies, and raising a run product's quantity.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBProductionRunService; the base service members plus its own.
	/// </summary>
	public interface IProductionRunService : IBaseEntityService<ProductionRun>
	{
		Task<ProductionRun> FindUnfinishedByEggGraderIdAsync(Guid eggGraderId, string[] includes = null);
		Task<List<ProductionRun>> GetUnfinishedAsync(string[] includes = null);
		Task SaveProductionRunProductAsync(ProductionRunProduct productionRunProduct);
		Task SaveProductionRunSupplyAsync(ProductionRunSupply productionRunSupply);
		/// <summary>
		/// Addressed by egg grader id and a GTIN string instead of a run id, and returns the whole
		/// production run.
		/// </summary>
		Task<ProductionRun> IncrementProductionRunProductQuantityByEggGraderIdAsync(Guid eggGraderId, string gtin);
	}
}
