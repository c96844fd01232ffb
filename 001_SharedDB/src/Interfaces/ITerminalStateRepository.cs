using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Terminal states.
	/// </summary>
	public interface ITerminalStateRepository : IBaseEntityRepository<TerminalState>
	{
	}
}
