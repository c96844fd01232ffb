/*
 * Repository for document type to document status mappings, adding a list lookup by document type
 * id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IDocumentTypeDocumentStatusMappingRepository : IBaseEntityRepository<DocumentTypeDocumentStatusMapping>
	{
		Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null);
	}
}
