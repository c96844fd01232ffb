using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDocumentTypeDocumentStatusMappingService; the base service members plus its own.
	/// </summary>
	public interface IDocumentTypeDocumentStatusMappingService : IBaseEntityService<DocumentTypeDocumentStatusMapping>
	{
		Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null);
	}
}
