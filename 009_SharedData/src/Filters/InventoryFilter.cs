/*
 * Inventory query criteria: a date range, single ids for product, building, location and handling
 * unit, and lot and producer codes. It also holds lists of locations and products to exclude and
 * of product types to include.
 */
namespace Shared.Data.Filters
{
    public class InventoryFilter
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? BuildingId { get; set; }
        public Guid? LocationId { get; set; }
        public Guid? HandlingUnitId { get; set; }
        public string LotCode { get; set; } = string.Empty;
        public string EggProducerCode { get; set; } = string.Empty;
        public List<Guid>? ExcludedLocationIds { get; set; }
        public List<Guid>? ExcludedProductIds { get; set; }
        public List<Guid>? ProductTypeIds { get; set; }
    }
}
