using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggGraderProductionSystemMappingService; the base service members plus its own.
	/// </summary>
	public interface IEggGraderProductionSystemMappingService : IBaseEntityService<EggGraderProductionSystemMapping>
	{
		Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
	}
}
