/*
 * Filters product to handling unit type mappings by product, handling unit type or unit.
 */
namespace Shared.Data.Filters
{
    public class ProductHandlingUnitTypeMappingFilter : BaseEntityFilter
    {
        public Guid? ProductId { get; set; }
        public Guid? HandlingUnitTypeId { get; set; }
        public Guid? UOMId { get; set; }
    }
}
