using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDocumentLineService; the base service members plus its own.
	/// </summary>
	public interface IDocumentLineService : IBaseEntityService<DocumentLine>
	{
		Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null);
	}
}
