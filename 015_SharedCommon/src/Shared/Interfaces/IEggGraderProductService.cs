using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggGraderProductService; the base service members plus its own.
	/// </summary>
	public interface IEggGraderProductService : IBaseEntityService<EggGraderProduct>
	{
		Task<List<EggGraderProduct>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
	}
}
