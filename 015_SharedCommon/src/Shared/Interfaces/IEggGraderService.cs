using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBEggGraderService; the base service members plus its own.
	/// </summary>
	public interface IEggGraderService : IBaseEntityService<EggGrader>
	{
		Task<EggGrader?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
