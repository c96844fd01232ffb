using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Terminal screens.
	/// </summary>
	public interface ITerminalScreenService : IBaseEntityService<TerminalScreen>
	{
	}
}
