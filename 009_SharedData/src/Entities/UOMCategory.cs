/*
 * A unit category with a name and the list of its units.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class UOMCategory : BaseDBEntity
    {
        public string Name { get; set; } = string.Empty;
        public List<UOM> UOMs { get; set; }
    }
}
