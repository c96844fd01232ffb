/*
 * Location query criteria made of ids, a parent, a type and nullable capability flags, plus ids to
 * exclude.
 */
namespace Shared.Data.Filters
{
    public class LocationFilter
    {
        public List<Guid>? Ids { get; set; }
        public Guid? ParentId { get; set; }
        public Guid? TypeId { get; set; }
        public bool? ProducesEggs { get; set; }
        public bool? HasStock { get; set; }
        public bool? CanReceiveEggs { get; set; }
        public bool? CanStoreFinishedProducts { get; set; }
        public bool? CanSupplyProductionComponents { get; set; }
        public bool? IsRoot { get; set; }
        /// <summary>
        /// Unlike the other flags, this one defaults to false rather than null.
        /// </summary>
        public bool? IsVirtual { get; set; } = false;
        public bool? Active { get; set; }

        public List<Guid>? ExcludedIds { get; set; }
    }
}
