using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDocumentLineAllocationService; the base service members plus its own.
	/// </summary>
	public interface IDocumentLineAllocationService : IBaseEntityService<DocumentLineAllocation>
	{
		Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null);
	}
}
