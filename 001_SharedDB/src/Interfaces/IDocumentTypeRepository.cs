using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Document types.
	/// </summary>
	public interface IDocumentTypeRepository : IBaseEntityRepository<DocumentType>
	{
	}
}
