using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Production runs; the unfinished ones per egg grader.
	/// </summary>
	public interface IProductionRunRepository : IBaseEntityRepository<ProductionRun>
	{
		Task<ProductionRun?> FindUnfinishedByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
		Task<List<ProductionRun>> GetUnfinishedAsync(string[]? includes = null);
	}
}
