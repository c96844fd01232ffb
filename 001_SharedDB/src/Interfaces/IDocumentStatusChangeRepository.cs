using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// The record of document status changes.
	/// </summary>
	public interface IDocumentStatusChangeRepository : IBaseEntityRepository<DocumentStatusChange>
	{
	}
}
