using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Materials of a pack specification level.
	/// </summary>
	public interface IPackSpecMaterialRepository : IBaseEntityRepository<PackSpecMaterial>
	{
		Task<List<PackSpecMaterial>> GetByPackSpecLevelIdAsync(Guid packSpecLevelId, string[]? includes = null);
	}
}
