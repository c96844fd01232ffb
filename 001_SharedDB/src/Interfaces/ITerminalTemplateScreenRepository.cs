using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Screens of a terminal template.
	/// </summary>
	public interface ITerminalTemplateScreenRepository : IBaseEntityRepository<TerminalTemplateScreen>
	{
	}
}
