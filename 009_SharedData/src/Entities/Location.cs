/*
 * Models a place in a tree of locations through ParentId, Parent and Children. Each place carries
 * its type, country, address, producer and packing centre codes, capability flags and terminals.
 * Documents, allocations, lots, pack specs and egg graders point at it.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class Location : BaseDBEntity
    {
        /// <summary>
        /// ProductionId is static, so it is one fixed id shared by the class, not a value on any
        /// row.
        /// </summary>
        public static readonly Guid ProductionId = new Guid("CF23BB1B-DA20-4031-9CCA-6B95A7A713A6");
        /// <summary>
        /// ParentId is nullable, so a location can sit at the top of the tree with no parent.
        /// </summary>
        public Guid? ParentId { get; set; }
        public Guid? TypeId { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string EggProducerCode { get; set; } = string.Empty;
        public string PackingCentreCode { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public bool Active { get; set; }
        public bool CanReceiveEggs { get; set; }
        public bool CanStoreFinishedProducts { get; set; }
        public bool CanSupplyProductionComponents { get; set; }
        public Guid? CountryId { get; set; }
        public string PostalCode { get; set; } = string.Empty;
        public bool IsVirtual { get; set; }

        public Location Parent { get; set; }
        public LocationType Type { get; set; }
        public Country Country { get; set; }
        public List<Location> Children { get; set; }
        public List<Terminal> Terminals { get; set; }
    }
}
