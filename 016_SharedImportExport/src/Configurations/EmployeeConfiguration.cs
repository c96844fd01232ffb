/*
 * Maps Employee records to the "Funcionários" sheet in the same way as the customer mapping, but
 * without a country column. Export reads every employee, import matches rows to stored employees
 * by code, and Save refuses a batch holding the same code twice. Every column is assigned by
 * reflection during import, because none has its own setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.Data.Entities;
using Shared.Interfaces;
using System.Linq.Expressions;

namespace Shared.ImportExport.Configurations
{
    public class EmployeeConfiguration : MappingConfiguration<Employee>
    {
        private readonly IEmployeeService _employeeService;
        private readonly ICountryService _countryService;

        public override string SheetLabel { get; } = "Funcionários";

        public EmployeeConfiguration(IEmployeeService employeeService, ICountryService countryService)
        {
            _employeeService = employeeService;
            _countryService = countryService;

            Mappings = [
                new MappingItem<Employee> {ColumnHeader = "Codigo", ExportSelector = c=>c.Code, IsRequired = true},
                new MappingItem<Employee> {ColumnHeader = "Nome", ExportSelector = c=>c.Name },
                new MappingItem<Employee> {ColumnHeader = "Email de Trabalho", ExportSelector = c=>c.WorkEmail },
                new MappingItem<Employee> {ColumnHeader = "Ativo", ExportSelector = c=>c.IsActive }
            ];
        }

        public override async Task<List<Employee>> GetAll()
        {
            // An empty include list is passed; none of the four export columns reads a related
            // entity.
            return await _employeeService.GetAllAsync([], false);
        }

        public override async Task<Employee?> Find(IDictionary<string, string> rowData)
        {
            // Here the property type is inferred from the lambda. A blank or absent code returns
            // null, which makes the row a new employee.
            var codeMapping = FindMappingByProperty(c => c.Code) ?? throw new InvalidOperationException("Code mapping not found.");
            if (rowData.TryGetValue(codeMapping.ColumnHeader!, out var code) && !string.IsNullOrWhiteSpace(code))
            {
                return await _employeeService.FindByCodeAsync(code);
            }
            return null;
        }

        public override async Task<(int added, int edited)> Save(List<Employee> items)
        {
            // Checked before the service is called, so a repeated code stops the whole batch; for
            // codes E1, E2, E1 the message names E1 and no employee is saved.
            var duplicateCodes = items.GroupBy(p => p.Code).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (duplicateCodes.Any())
            {
                throw new Exception($"Codigo duplicados: " + string.Join(", ", duplicateCodes));
            }

            return await _employeeService.SaveManyAsync(items);
        }
    }
}
