using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Terminal types.
	/// </summary>
	public interface ITerminalTypeService : IBaseEntityService<TerminalType>
	{
	}
}
