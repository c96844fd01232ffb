using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Operation types of a pack specification.
	/// </summary>
	public interface IPackSpecOperationTypeRepository : IBaseEntityRepository<PackSpecOperationType>
	{
		Task<List<PackSpecOperationType>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null);
	}
}
