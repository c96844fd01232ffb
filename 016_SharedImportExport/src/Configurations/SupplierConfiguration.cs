/*
 * Maps a supplier sheet to Supplier entities, matching each imported row to a stored supplier by
 * its code. The constructor builds the columns, and only the country column has a setter, which
 * turns an ISO-2 code into CountryId. GetAll feeds export with the country loaded and deleted
 * suppliers left out. Find resolves a row through the header of the Code mapping, and Save rejects
 * a batch with repeated codes before saving it.
 */
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.ImportExport.Configurations
{
    public class SupplierConfiguration : MappingConfiguration<Supplier>
    {
        private readonly ISupplierService _supplierService;

        private readonly ICountryService _countryService;

        public override string SheetLabel { get; } = "Fornecedores";

        public SupplierConfiguration(
            ISupplierService supplierService,
            ICountryService countryService
        )
        {
            _supplierService = supplierService;
            _countryService = countryService;

            Mappings =
            [
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Codigo",
                    ExportSelector = s => s.Code,
                    IsRequired = true,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "NIF",
                    ExportSelector = s => s.VatNumber,
                    IsRequired = true,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Nome",
                    ExportSelector = s => s.Name,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Morada",
                    ExportSelector = s => s.Address,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Localidade",
                    ExportSelector = s => s.City,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "CodPostal",
                    ExportSelector = s => s.PostalCode,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Pais",
                    ExportSelector = c => c.Country != null ? c.Country.Iso2 : "",
                    PropertySetter = async (supplier, iso2) =>
                    {
                        // The cell is upper-cased but not trimmed before the lookup, so pt and PT
                        // are the same code, while a padded value keeps its spaces. An unknown
                        // code throws with the cell as written. On export, a supplier without a
                        // country gives an empty cell.
                        var country =
                            await _countryService.FindByIso2Async(iso2.ToUpperInvariant())
                            ?? throw new Exception($"Codigo de país não encontrado: {iso2}");
                        supplier.CountryId = country.Id;
                    },
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Telefone",
                    ExportSelector = s => s.Phone,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Telemovel",
                    ExportSelector = s => s.Mobile,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Email",
                    ExportSelector = s => s.Email,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "CAE",
                    ExportSelector = s => s.CAE,
                },
                new MappingItem<Supplier>
                {
                    ColumnHeader = "Ativo",
                    ExportSelector = s => s.Active,
                },
            ];
        }

        public override async Task<List<Supplier>> GetAll()
        {
            // Country is included because the Pais export selector reads Iso2 from it.
            return await _supplierService.GetAllAsync(
                includes: ["Country"],
                includeDeleted: false
            );
        }

        public override async Task<Supplier?> Find(IDictionary<string, string?> rowData)
        {
            // The header comes from the mapping on Code rather than a literal, so renaming the
            // Codigo column keeps this lookup working. If no mapping selects Code, this throws.
            var codeMapping =
                FindMappingByProperty(s => s.Code)
                ?? throw new InvalidOperationException("Code mapping not found.");

            // A missing or blank code skips the lookup and returns null, the no-match result.
            if (
                rowData.TryGetValue(codeMapping.ColumnHeader, out var code)
                && !string.IsNullOrWhiteSpace(code)
            )
            {
                return await _supplierService.FindByCodeAsync(code);
            }

            return null;
        }

        public override async Task<(int added, int edited)> Save(
            List<Supplier> items
        )
        {
            // Groups the batch by code and keeps the keys seen more than once; for codes A, B, A,
            // C, B the message lists A, B. Null codes also fall into one group, so two rows
            // without a code count as a duplicate.
            var duplicates = items
                .GroupBy(p => p.Code)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();

            if (duplicates.Any())
            {
                throw new Exception($"Codigo duplicados: {string.Join(", ", duplicates)}");
            }

            // Runs only when every code in the batch is distinct; the service reports how many
            // suppliers it added and how many it edited.
            return await _supplierService.SaveManyAsync(items);
        }
    }
}
