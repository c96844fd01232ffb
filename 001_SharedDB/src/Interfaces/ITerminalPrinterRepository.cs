using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Terminal printers.
	/// </summary>
	public interface ITerminalPrinterRepository : IBaseEntityRepository<TerminalPrinter>
	{
	}
}
