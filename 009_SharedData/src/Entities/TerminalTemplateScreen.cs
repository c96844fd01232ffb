/*
 * One screen of a terminal template, with SortOrder placing it among the template's other screens.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class TerminalTemplateScreen : BaseDBEntity
    {
        public Guid? TerminalTemplateId { get; set; }
        public Guid? TerminalScreenId { get; set; }
        public int SortOrder { get; set; }
        public TerminalScreen TerminalScreen { get; set; }
    }
}
