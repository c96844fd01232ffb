using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBPackSpecService; the base service members plus its own.
	/// </summary>
	public interface IPackSpecService : IBaseEntityService<PackSpec>
	{
		Task<PackSpec?> FindByCodeAsync(string code, string[]? includes = null);
		Task SavePackSpecOperationTypeAsync(PackSpecOperationType packSpecOperationType);
		Task SavePackSpecLevelAsync(PackSpecLevel packSpecLevel);
		Task SavePackSpecMaterialAsync(PackSpecMaterial packSpecMaterial);
		Task SavePackSpecProductAsync(PackSpecProduct packSpecProduct);
	}
}
