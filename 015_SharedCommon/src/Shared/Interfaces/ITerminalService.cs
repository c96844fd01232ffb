using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Terminals.
	/// </summary>
	public interface ITerminalService : IBaseEntityService<Terminal>
	{
	}
}
