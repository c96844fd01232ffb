/*
 * Repository for document lines, adding a list lookup by document id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IDocumentLineRepository : IBaseEntityRepository<DocumentLine>
	{
		Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null);
	}
}
