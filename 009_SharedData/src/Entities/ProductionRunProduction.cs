/*
 * Links one production run to one production order, whose record is loaded as a Document.
 */
namespace Shared.Data.Entities
{
    public class ProductionRunProduction : BaseDBEntity
    {
        public Guid ProductionRunId { get; set; } = default!;
        public Guid ProductionOrderId { get; set; } = default!;

        public Document ProductionOrder { get; set; } = default!;
    }
}
