/*
 * A printer name attached to one terminal through TerminalId; names start empty.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class TerminalPrinter : BaseDBEntity
    {
        public Guid? TerminalId { get; set; }
        public string Name { get; set; } = string.Empty;
        public Terminal Terminal { get; set; }
    }
}
