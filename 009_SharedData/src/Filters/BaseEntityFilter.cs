/*
 * An empty base for entity filters, plus an egg source filter that adds source type, production
 * system and location id criteria.
 */
namespace Shared.Data.Filters
{
    public class BaseEntityFilter
    {

    }

    public class EggSourceFilter : BaseEntityFilter
    {
        public Enums.EggSourceTypeCode? EggSourceTypeCode { get; set; }
        public Guid? EggProductionSystemId { get; set; }
        public List<Guid>? LocationIds { get; set; }
    }
}
