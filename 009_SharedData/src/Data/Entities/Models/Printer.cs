/*
 * Printer data with a name, a type and an optional terminal id.
 */
using Shared.Data.Enums;

namespace Data.Entities.Models
{
    public class Printer
    {
        public required string Name;
        public required PrinterType PrinterType;
        public Guid? TerminalId;
    }
}
