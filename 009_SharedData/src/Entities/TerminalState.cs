/*
 * Pairs a terminal with a terminal screen, both by key and by navigation property.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class TerminalState : BaseDBEntity
    {
        public Guid? TerminalId { get; set; }
        public Guid? TerminalScreenId { get; set; }
        public Terminal Terminal { get; set; }
        public TerminalScreen TerminalScreen { get; set; }
    }
}
