/*
 * A product as known to one egg grader, with its code and name there and its mappings.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    public class EggGraderProduct : BaseDBEntity
    {
        /// <summary>
        /// Nullable key of the owning EggGrader navigation.
        /// </summary>
        public Guid? EggGraderId { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public EggGrader EggGrader { get; set; }
        /// <summary>
        /// Null unless loaded or assigned; not initialized here.
        /// </summary>
        public List<EggGraderProductMapping> EggGraderProductMappings { get; set; }
    }
}
