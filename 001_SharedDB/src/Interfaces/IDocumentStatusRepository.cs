/*
 * Document status repository adding a nullable lookup by code string.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	public interface IDocumentStatusRepository : IBaseEntityRepository<DocumentStatus>
	{
		Task<DocumentStatus?> FindByCodeAsync(string barcode, string[]? includes = null);
	}
}
