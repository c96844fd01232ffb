using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Terminal templates.
	/// </summary>
	public interface ITerminalTemplateService : IBaseEntityService<TerminalTemplate>
	{
	}
}
