/*
 * Defines a packing specification by code and name, with its handling unit type and an active
 * flag. Its lists hold the operation types it applies to, the products it packs, its material
 * levels and the warehouses it is tied to.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class PackSpec : BaseDBEntity
    {
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public Guid? HandlingUnitTypeId { get; set; }
        public bool Active { get; set; }
        public HandlingUnitType HandlingUnitType { get; set; }
        public List<PackSpecOperationType> PackSpecOperationTypes { get; set; }
        public List<PackSpecProduct> PackSpecProducts { get; set; }
        public List<PackSpecLevel> PackSpecLevels { get; set; }
        public List<PackSpecWarehouse> PackSpecWarehouses { get; set; }
    }
}
