/*
 * Lot query criteria by type, product, series, packing center location, production date and code.
 * Both code strings default to empty, while EggProducerCode stays nullable.
 */
namespace Shared.Data.Filters
{
    public class LotFilter
    {
        public Guid? LotTypeId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? SeriesId { get; set; }
        public Guid? PackingCenterLocationId { get; set; }
        public DateTime? ProductionDate { get; set; }
        public string Code { get; set; } = string.Empty;
        public string CodeSearch { get; set; } = string.Empty;
        public string? EggProducerCode { get; set; }
    }
}
