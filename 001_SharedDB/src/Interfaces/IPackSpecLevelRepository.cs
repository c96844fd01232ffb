using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Levels of a pack specification.
	/// </summary>
	public interface IPackSpecLevelRepository : IBaseEntityRepository<PackSpecLevel>
	{
		Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null);
	}
}
