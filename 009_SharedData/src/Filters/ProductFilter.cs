/*
 * Product query criteria by status, category, production system, product types, unit and whether a
 * BOM exists, plus products to exclude.
 */
namespace Shared.Data.Filters
{
    public class ProductFilter : BaseEntityFilter
    {
        public Guid? ActivityStatusId { get; set; }
        public Guid? CategoryId { get; set; }
        public Guid? EggProductionSystemId { get; set; }
        public List<Guid>? ProductTypeIds { get; set; }
        public Guid? UOMId { get; set; }
        public bool? HasBOM { get; set; }
        public List<Guid>? ExcludedProductIds { get; set; }
    }
}
