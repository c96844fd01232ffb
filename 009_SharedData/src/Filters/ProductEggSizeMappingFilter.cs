/*
 * Filters product to egg size mappings by either id.
 */
namespace Shared.Data.Filters
{
    public class ProductEggSizeMappingFilter : BaseEntityFilter
    {
        public Guid? ProductId { get; set; }
        public Guid? EggSizeId { get; set; }
    }
}
