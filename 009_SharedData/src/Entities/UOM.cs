/*
 * A unit of measure in a category, with abbreviation, conversion factor, active flag and a flag
 * for the category's reference unit; BaseUnitId is a fixed Guid key held on the type.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// Factor converts a quantity to the category's reference unit.
    /// </summary>
    public class UOM : BaseDBEntity
    {
        public static readonly Guid BaseUnitId = new Guid("4f36f3fe-f2b6-4e92-8e3f-cce7c21c05d1");
        public string Name { get; set; } = string.Empty;
        public string Abbreviation { get; set; } = string.Empty;
        public double Factor { get; set; }
        public bool IsReferenceUnit { get; set; }
        public bool Active { get; set; }
        public Guid? CategoryId { get; set; }
        public UOMCategory Category { get; set; }
    }
}
