/*
 * Maps a vehicle sheet to Vehicle entities, using the licence plate as the key that ties a row to
 * a stored vehicle. None of the three columns has a setter. GetAll supplies non-deleted vehicles
 * for export, Find looks a row up by plate, and Save passes the batch to the vehicle service,
 * which returns the added and edited counts.
 */
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.ImportExport.Configurations
{
    public class VehicleConfiguration : MappingConfiguration<Vehicle>
    {
        private readonly IVehicleService _vehicleService;

        public override string SheetLabel { get; } = "Viaturas";

        public VehicleConfiguration(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;

            Mappings =
            [
                new MappingItem<Vehicle>
                {
                    ColumnHeader = "Modelo",
                    ExportSelector = c => c.Model,
                },
                new MappingItem<Vehicle>
                {
                    ColumnHeader = "Matrícula",
                    ExportSelector = c => c.LicensePlate,
                    IsRequired = true,
                },
                new MappingItem<Vehicle>
                {
                    ColumnHeader = "Ativo",
                    ExportSelector = c => c.Active,
                },
            ];
        }

        public override async Task<List<Vehicle>> GetAll()
        {
            return await _vehicleService.GetAllAsync(null, includeDeleted: false);
        }

        public override async Task<Vehicle?> Find(IDictionary<string, string?> rowData)
        {
            // The plate column header comes from its mapping, so the lookup follows any rename of
            // Matrícula. A blank or absent plate returns null, and a plate is passed untrimmed.
            var licensePlateMapping =
                FindMappingByProperty(c => c.LicensePlate)
                ?? throw new InvalidOperationException("License Plate mapping not found.");

            if (
                rowData.TryGetValue(licensePlateMapping.ColumnHeader, out var licensePlate)
                && !string.IsNullOrWhiteSpace(licensePlate)
            )
            {
                return await _vehicleService.FindByLicensePlateAsync(licensePlate);
            }

            return null;
        }

        public override async Task<(int added, int edited)> Save(List<Vehicle> items)
        {
            return await _vehicleService.SaveManyAsync(items);
        }
    }
}
