using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Terminal screens.
	/// </summary>
	public interface ITerminalScreenRepository : IBaseEntityRepository<TerminalScreen>
	{
	}
}
