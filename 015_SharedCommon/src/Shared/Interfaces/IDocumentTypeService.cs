using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDocumentTypeService; the base service members plus its own.
	/// </summary>
	public interface IDocumentTypeService : IBaseEntityService<DocumentType>
	{
	}
}
