using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Terminals, looked up by code or by terminal type code.
	/// </summary>
	public interface ITerminalRepository : IBaseEntityRepository<Terminal>
	{
		Task<Terminal?> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null);
	}
}
