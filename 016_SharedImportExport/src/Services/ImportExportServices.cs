/*
 * Turns mapping configurations into xlsx files and back, using ClosedXML. ExportService writes one
 * sheet named after the configuration, with a styled header row taken from the column list and one
 * row per entity. ImportService reads the first sheet of a workbook, matches its headers to the
 * configured columns, and builds or updates one entity per row until the first blank row. It then
 * hands the whole batch to the configuration's Save in one call, so an error on any row means Save
 * is never called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Shared.Data.Entities;

namespace Shared.ImportExport.Services
{
    public class ExportService(MappingProvider mappingProvider)
    {
        private readonly MappingProvider _mappingProvider = mappingProvider;

        public bool CanExport<T>() => _mappingProvider.HasMappingConfiguration<T>();

        /// <summary>
        /// The name is the sheet label, an underscore and the local date as yyyyMMdd, with no
        /// extension.
        /// </summary>
        public string GetDefaultExportFilename<T>() => $"{_mappingProvider.GetMappingConfiguration<T>().SheetLabel}_{DateTime.Now.ToString("yyyyMMdd")}";

        public string GetDefaultTemplateFilename<T>() => $"{_mappingProvider.GetMappingConfiguration<T>().SheetLabel}_modelo";

        public async Task<byte[]> ExportTemplateToXlsxAsync<T>()
        {
            // An empty list yields a workbook that holds only the header row, which serves as the
            // import template.
            return await ExportToXlsxAsync<T>(new List<T>());
        }

        public async Task<byte[]> ExportAllToXlsxAsync<T>()
        {
            var entities = await _mappingProvider.GetMappingConfiguration<T>().GetAll();
            return await ExportToXlsxAsync(entities);
        }

        protected async Task<byte[]> ExportToXlsxAsync<T>(List<T> entities)
        {
            var config = _mappingProvider.GetMappingConfiguration<T>();
            using var workbook = new ClosedXML.Excel.XLWorkbook();
            var worksheet = workbook.Worksheets.Add(config.SheetLabel);

            // Each selector is compiled once per export and reused for every row; getters[i] lines
            // up with Mappings[i].
            var getters = config.Mappings
                .Select(m => m.ExportSelector.Compile())
                .ToList();

            for (int colIndex = 0; colIndex < config.Mappings.Count; colIndex++)
            {
                var mapping = config.Mappings[colIndex];
                // ClosedXML cells are 1-based, so column index 0 is cell column 1. Headers fill
                // row 1 and data starts at row 2.
                var headerCell = worksheet.Cell(1, colIndex + 1);
                headerCell.Value = mapping.ColumnHeader;

                headerCell.Style.Fill.PatternType = ClosedXML.Excel.XLFillPatternValues.Solid;
                headerCell.Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromColor(System.Drawing.Color.FromArgb(184, 204, 228));
                headerCell.Style.Font.Bold = true;
            }

            int rowIndex = 2;
            foreach (var entity in entities)
            {
                for (int colIndex = 0; colIndex < config.Mappings.Count; colIndex++)
                {
                    var mapping = config.Mappings[colIndex];
                    var cell = worksheet.Cell(rowIndex, colIndex + 1);

                    var rawValue = getters[colIndex](entity);
                    // Numbers, booleans and DateTime values keep their type so the cell is typed.
                    // Anything else, such as a long, an enum or a string, is written as its
                    // ToString text, and null becomes an empty cell.
                    cell.Value = rawValue switch
                    {
                        int i => i,
                        bool b => b,
                        DateTime dt => dt,
                        decimal dec => dec,
                        double dbl => dbl,
                        float flt => flt,
                        _ => rawValue?.ToString() ?? string.Empty
                    };

                    cell.Style.Alignment.WrapText = false;
                }
                rowIndex++;
            }

            worksheet.Columns().AdjustToContents();

            await using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            // The workbook is saved before the stream is read, and ToArray copies all written
            // bytes regardless of the stream position.
            return stream.ToArray();
        }
    }

    public class ImportService(MappingProvider mappingProvider)
    {
        private readonly MappingProvider _mappingProvider = mappingProvider;

        public virtual async Task<(int added, int edited)> ImportFromXlsxAsync<T>(Stream stream) where T : BaseEntity, new()
        {
            var mappingConfig = _mappingProvider.GetMappingConfiguration<T>();

            using var workbook = new ClosedXML.Excel.XLWorkbook(stream);
            var worksheet = workbook.Worksheets.FirstOrDefault()
                            ?? throw new InvalidOperationException("No worksheet found");

            // Only non-empty header cells are used; each keeps its own column number, so a blank
            // header cell in the middle does not shift later columns.
            var headers = worksheet.Row(1).CellsUsed().ToList()
                .Select(c => (Header: c.GetString(), Column: c.Address.ColumnNumber))
                .ToList();

            // Headers are trimmed and compared ignoring case, so " codigo" in the sheet matches
            // "Codigo". Two headers that are equal under that rule make ToDictionary throw. Sheet
            // columns with no mapping stay in the dictionary.
            var headerDictionary = headers
                .Select(h => new { Header = h.Header.Trim(), Index = h.Column })
                .ToDictionary(h => h.Header, h => h.Index, StringComparer.OrdinalIgnoreCase);

            // Required headers are checked once up front, so a missing column fails before any row
            // is read.
            foreach (var mapping in mappingConfig.GetRequiredMappings())
            {
                if (!headerDictionary.ContainsKey(mapping.ColumnHeader))
                {
                    throw new InvalidOperationException($"Required column '{mapping.ColumnHeader}' not found in Excel file.");
                }
            }

            var itemsToSave = new List<T>();

            int rowIndex = 2;
            while (true)
            {
                // Every sheet header, mapped or not, is read for the row, so text only in an
                // unmapped column keeps the row from counting as blank.
                var rowData = headerDictionary.ToDictionary(
                    kvp => kvp.Key,
                    kvp => worksheet.Cell(rowIndex, kvp.Value).GetString(),
                    StringComparer.OrdinalIgnoreCase);

                // The first row whose header columns are all blank ends the import; rows below
                // such a gap are never read.
                var isRowEmpty = rowData.Values.All(string.IsNullOrWhiteSpace);
                if (isRowEmpty)
                {
                    break;
                }

                foreach (var requiredMapping in mappingConfig.GetRequiredMappings())
                {
                    // Row numbers in the message are sheet row numbers, counting the header as row
                    // 1.
                    if (!rowData.TryGetValue(requiredMapping.ColumnHeader, out var value) || string.IsNullOrWhiteSpace(value))
                    {
                        throw new InvalidOperationException($"Required field '{requiredMapping.ColumnHeader}' is not filled in row {rowIndex}.");
                    }
                }

                var existing = await mappingConfig.Find(rowData);

                // A row with no match becomes a fresh entity. Columns absent from the sheet leave
                // the existing or default values untouched.
                var entity = existing ?? new T();

                foreach (var mapping in mappingConfig.Mappings)
                {
                    if (headerDictionary.TryGetValue(mapping.ColumnHeader, out var colIndex))
                    {
                        var rawValue = worksheet.Cell(rowIndex, colIndex).GetString();
                        object? value = rawValue;

                        if (mapping.PropertySetter != null)
                        {
                            // A custom setter receives the raw text even when the cell is blank.
                            await mapping.PropertySetter(entity, rawValue);
                        }
                        else if (mapping.ExportSelector.Body is MemberExpression memberExpr
                            || (mapping.ExportSelector.Body is UnaryExpression unaryExpr && unaryExpr.Operand is MemberExpression))
                        {
                            var member = (mapping.ExportSelector.Body as MemberExpression) ?? ((mapping.ExportSelector.Body as UnaryExpression)?.Operand as MemberExpression);
                            if (member?.Member is PropertyInfo prop)
                            {
                                try
                                {
                                    object? convertedValue = value;
                                    if (prop.PropertyType != typeof(string))
                                    {
                                        // String properties take the text as it is, so a blank
                                        // cell sets an empty string. Other types get null for
                                        // blank text, or else Convert.ChangeType to the type under
                                        // any Nullable, using the current culture; "42" becomes 42
                                        // for an int? property.
                                        convertedValue = string.IsNullOrWhiteSpace(rawValue) ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                                    }
                                    prop.SetValue(entity, convertedValue);
                                }
                                catch (Exception ex)
                                {
                                    // Any conversion or assignment failure stops the whole import,
                                    // naming the property and the text.
                                    throw new InvalidOperationException($"Error setting property '{prop.Name}' with value '{value}': {ex.Message}");
                                }
                            }
                        }
                    }
                }

                itemsToSave.Add(entity);

                rowIndex++;
            }

            // Save runs once for all collected rows and returns the added and edited counts it
            // reports.
            return await mappingConfig.Save(itemsToSave);
        }
    }
}
