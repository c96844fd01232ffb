using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBPackSpecLevelService; the base service members plus its own.
	/// </summary>
	public interface IPackSpecLevelService : IBaseEntityService<PackSpecLevel>
	{
		Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null);
	}
}
