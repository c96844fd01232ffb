/*
 * Links, for one EggGrader, one of its EggGraderProduct entries to a Product, filling the grader's
 * EggGraderProductMappings list.
 */
using System;

namespace Shared.Data.Entities
{
    public class EggGraderProductMapping : BaseDBEntity
    {
        public Guid? EggGraderId { get; set; }
        public Guid? EggGraderProductId { get; set; }
        public Guid? ProductId { get; set; }

        public EggGrader EggGrader { get; set; }
        public EggGraderProduct EggGraderProduct { get; set; }
        public Product Product { get; set; }
    }
}
