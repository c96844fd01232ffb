/*
 * Maps Driver records to the "Motoristas" sheet with a name column and an active column, neither
 * of them required. Find always returns null, so an import never matches an existing driver and
 * every non-blank row reaches Save as a new entity; Save forwards the batch unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.ImportExport.Configurations
{
    public class DriverConfiguration : MappingConfiguration<Driver>
    {
        private readonly IDriverService _driverService;

        public override string SheetLabel { get; } = "Motoristas";

        public DriverConfiguration(IDriverService driverService)
        {
            _driverService = driverService;

            Mappings = [
                new MappingItem<Driver> {ColumnHeader = "Nome", ExportSelector = c=>c.Name},
                new MappingItem<Driver> {ColumnHeader = "Ativo", ExportSelector = c=>c.Active }
            ];
        }

        public override async Task<List<Driver>> GetAll()
        {
            return await _driverService.GetAllAsync();
        }

        public override async Task<Driver?> Find(IDictionary<string, string> rowData)
        {
            // Awaits an already completed task only so the async method contains an await; it does
            // not affect the null result.
            await Task.CompletedTask;
            return null;
        }

        public override async Task<(int added, int edited)> Save(List<Driver> items)
        {
            return await _driverService.SaveManyAsync(items);
        }
    }
}
