using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Terminal types.
	/// </summary>
	public interface ITerminalTypeRepository : IBaseEntityRepository<TerminalType>
	{
	}
}
