using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Packaging materials allocated to a document.
	/// </summary>
	public interface IPackagingMaterialAllocationRepository : IBaseEntityRepository<PackagingMaterialAllocation>
	{
		Task<List<PackagingMaterialAllocation>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null);
	}
}
