/*
 * Supplier query criteria: optional active and egg supply flags.
 */
namespace Shared.Data.Filters
{
    public class SupplierFilter : BaseEntityFilter
    {
        public bool? Active { get; set; }
        public bool? SuppliesEggs { get; set; }
    }
}
