/*
 * Join row linking an EggGrader to a Location; EggGrader.LayingHouses holds these rows.
 */
using System;

namespace Shared.Data.Entities
{
    public class EggGraderLayingHouse : BaseDBEntity
    {
        public Guid? EggGraderId { get; set; }
        public Guid? LocationId { get; set; }

        public EggGrader EggGrader { get; set; }
        public Location Location { get; set; }
    }
}
