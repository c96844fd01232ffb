using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Terminal templates.
	/// </summary>
	public interface ITerminalTemplateRepository : IBaseEntityRepository<TerminalTemplate>
	{
	}
}
