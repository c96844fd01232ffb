using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Terminal printers.
	/// </summary>
	public interface ITerminalPrinterService : IBaseEntityService<TerminalPrinter>
	{
	}
}
