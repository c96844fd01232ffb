/*
 * Describes how Customer records map to the "Clientes" sheet. The column list drives both export
 * and import, and GetAll feeds the export. Find matches an imported row to a stored customer by
 * its code, and Save rejects a batch with repeated codes before passing it to the customer
 * service. The country column is the only one with its own import setter, because its export
 * selector is a conditional that reads Country.Iso2 rather than a plain property that reflection
 * could assign.
 */
using Shared.Data.Entities;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Shared.ImportExport.Configurations
{
    public class CustomerConfiguration : MappingConfiguration<Customer>
    {
        private readonly ICustomerService _customerService;
        private readonly ICountryService _countryService;

        public override string SheetLabel { get; } = "Clientes";

        public CustomerConfiguration(ICustomerService customerService, ICountryService countryService)
        {
            _customerService = customerService;
            _countryService = countryService;

            // Column order here is the column order of the exported sheet. Only Codigo and NIF are
            // required, so an import file missing either header, or a row leaving either blank, is
            // rejected before anything is saved.
            Mappings = [
                new MappingItem<Customer> {ColumnHeader = "Codigo", ExportSelector = c=>c.Code, IsRequired = true},
                new MappingItem<Customer> {ColumnHeader = "NIF", ExportSelector = c=>c.VatNumber, IsRequired = true},
                new MappingItem<Customer> {ColumnHeader = "Nome", ExportSelector = c=>c.Name },
                new MappingItem<Customer> {ColumnHeader = "Morada", ExportSelector = c=>c.Address },
                new MappingItem<Customer> {ColumnHeader = "Localidade", ExportSelector = c=>c.City },
                new MappingItem<Customer> {ColumnHeader = "CodPostal", ExportSelector = c=>c.PostalCode },
                new MappingItem<Customer> {
                    ColumnHeader = "Pais",
                    ExportSelector = c=>c.Country==null?"":c.Country.Iso2,
                    PropertySetter = async (customer, iso2) =>
                    {
                        // The sheet text is upper-cased before lookup, so "pt" and "PT" resolve to
                        // the same country; a code the service cannot find aborts the whole import
                        // with the unmatched text in the message.
                        var country = await _countryService.FindByIso2Async(iso2.ToUpperInvariant())
                            ?? throw new Exception($"Codigo de país não encontrado: {iso2}");
                        customer.CountryId = country?.Id;
                    }},
                new MappingItem<Customer> {ColumnHeader = "Telefone", ExportSelector = c=>c.Phone },
                new MappingItem<Customer> {ColumnHeader = "Telemovel", ExportSelector = c=>c.Mobile },
                new MappingItem<Customer> {ColumnHeader = "Email", ExportSelector = c=>c.Email },
                new MappingItem<Customer> {ColumnHeader = "CAE", ExportSelector = c=>c.CAE },
                new MappingItem<Customer> {ColumnHeader = "Ativo", ExportSelector = c=>c.Active }
            ];
        }

        public override async Task<List<Customer>> GetAll()
        {
            // The Pais export selector reads c.Country and writes an empty cell for any returned
            // customer whose Country is null.
            return await _customerService.GetAllAsync(["Country"], false);
        }

        public override async Task<Customer?> Find(IDictionary<string, string> rowData)
        {
            // The code column is found through its selector rather than by header text, so
            // renaming the Codigo header keeps matching intact; removing the Code mapping makes
            // every imported row fail here.
            var codeMapping = FindMappingByProperty<string>(c => c.Code) ?? throw new InvalidOperationException("Code mapping not found.");
            if(rowData.TryGetValue(codeMapping.ColumnHeader!, out var code) && !string.IsNullOrWhiteSpace(code))
            {
                return await _customerService.FindByCodeAsync(code);
            }
            return null;
        }

        public override async Task<(int added, int edited)> Save(List<Customer> items)
        {
            // Grouping uses default equality on Code, so "A1" twice is reported but "A1" and "a1"
            // are not; for codes A1, A1, B2 the message lists only A1 and the service is never
            // called.
            var duplicateCodes = items.GroupBy(p => p.Code).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (duplicateCodes.Any())
            {
                throw new Exception($"Codigo duplicados: " + string.Join(", ", duplicateCodes));
            }

            return await _customerService.SaveManyAsync(items);
        }
    }
}
