/*
 * Lists one material for a PackSpecLevel: its material type, product, and quantity and per-layer
 * quantity in a unit.
 */
using System;
using Shared.Data.Enums;

namespace Shared.Data.Entities
{
    public class PackSpecMaterial : BaseDBEntity
    {
        public Guid? PackSpecLevelId { get; set; }
        public PackSpecMaterialType PackSpecMaterialType { get; set; }
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
        public double QuantityPerLayer { get; set; }
        public Guid? UOMId { get; set; }
        /// <summary>
        /// The separator is a second product with its own per-layer quantity and unit, so this row
        /// holds two Product and two UOM links, each with its own id.
        /// </summary>
        public Guid? SeparatorProductId { get; set; }
        public double SeparatorQuantityPerLayer { get; set; }
        public Guid? SeparatorUOMId { get; set; }
        public PackSpecLevel PackSpecLevel { get; set; }
        public Product Product { get; set; }
        public UOM UOM { get; set; }
        public Product SeparatorProduct { get; set; }
        public UOM SeparatorUOM { get; set; }
    }
}
