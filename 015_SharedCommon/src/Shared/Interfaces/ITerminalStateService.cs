using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Terminal states.
	/// </summary>
	public interface ITerminalStateService : IBaseEntityService<TerminalState>
	{
	}
}
