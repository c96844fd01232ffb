/*
 * One spreadsheet column: its header, the expression read on export and, where needed, an async
 * setter that import calls instead of using reflection.
 */
using System;
using System.Threading.Tasks;
using System.Linq.Expressions;

namespace Shared.ImportExport
{
    public class MappingItem<T>
    {
        public required string ColumnHeader { get; set; }

        public required Expression<Func<T, object>> ExportSelector { get; set; }

        public Func<T, string, Task>? PropertySetter { get; set; }

        public bool IsRequired { get; set; } = false;
    }
}
