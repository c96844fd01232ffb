/*
 * One numbered level of a PackSpec, holding the materials used at that level. LevelNumber defaults
 * to 0 and is not checked for uniqueness here.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class PackSpecLevel : BaseDBEntity
    {
        public Guid? PackSpecId { get; set; }
        public int LevelNumber { get; set; }
        public PackSpec PackSpec { get; set; }
        public List<PackSpecMaterial> PackSpecMaterials { get; set; }
    }
}
