/*
 * Classifies locations by code and name, with flags for system, root, egg-producing and
 * stock-holding types. Location.TypeId points here, and Locations lists the members.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class LocationType : BaseDBEntity
    {
        public const string Building = "building";
        public const string EggProductionSite = "egg_production_site";
        public const string PackingCentre = "packing_centre";
        public const string Warehouse = "warehouse";
        /// <summary>
        /// WarehouseId is a fixed id kept apart from the Warehouse code constant. Nothing in this
        /// class checks that the two describe the same row.
        /// </summary>
        public static readonly Guid WarehouseId = new Guid("12f4180f-9b24-4907-a56e-e5497ac639ce");
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public bool IsSystem { get; set; }
        public bool IsRoot { get; set; }
        public bool ProducesEggs { get; set; }
        public bool HasStock { get; set; }

        public List<Location> Locations { get; set; }
    }
}
