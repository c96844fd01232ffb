/*
 * A terminal with code, name, active flag, type, location, series, egg grader and template. Two
 * further locations give where components come from and where finished product goes. It can name
 * other terminals as its document and label printers through self-references. It also holds its
 * own document printer name, report and copy count next to its TerminalPrinters list.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Terminal : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool Active { get; set; }
        public Guid? TerminalTypeId { get; set; }
        public Guid? LocationId { get; set; }
        public Guid? SeriesId { get; set; }
        public Guid? EggGraderId { get; set; }
        public Guid? ComponentLocationId { get; set; }
        public Guid? FinishedProductLocationId { get; set; }
        public Guid? TerminalTemplateId { get; set; }
        /// <summary>
        /// Both keys point at Terminal rows, so one terminal may print through another terminal's
        /// printers.
        /// </summary>
        public Guid? DocumentPrinterTerminalId { get; set; }
        public Guid? LabelPrinterTerminalId { get; set; }
        public string DocumentPrinter { get; set; } = string.Empty;
        public string DocumentReport { get; set; } = string.Empty;
        public int DocumentNumCopies { get; set; }
        public TerminalType TerminalType { get; set; }
        public Location Location { get; set; }
        public Series Series { get; set; }
        public EggGrader EggGrader { get; set; }
        public Location ComponentLocation { get; set; }
        public Location FinishedProductLocation { get; set; }
        public TerminalTemplate TerminalTemplate { get; set; }
        public Terminal DocumentPrinterTerminal { get; set; }
        public Terminal LabelPrinterTerminal { get; set; }
        public List<TerminalPrinter> TerminalPrinters { get; set; }
    }
}
