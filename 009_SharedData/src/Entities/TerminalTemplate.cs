/*
 * A named template whose TerminalTemplateScreens list its screens, each carrying a SortOrder.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class TerminalTemplate : BaseDBEntity
    {
        public string Name { get; set; } = string.Empty;
        public List<TerminalTemplateScreen> TerminalTemplateScreens { get; set; }
    }
}
