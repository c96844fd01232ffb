using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDocumentStatusService; the base service members plus its own.
	/// </summary>
	public interface IDocumentStatusService : IBaseEntityService<DocumentStatus>
	{
		Task<DocumentStatus?> FindByCodeAsync(string code, string[]? includes = null);
	}
}
