/*
 * Links an EggGrader to an EggProductionSystem. EggGraderStringId is a separate text value that
 * nothing here ties to EggGraderId.
 */
using System;

namespace Shared.Data.Entities
{
    public class EggGraderProductionSystemMapping : BaseDBEntity
    {
        public string EggGraderStringId { get; set; } = string.Empty;

        public Guid? EggGraderId { get; set; }
        public Guid? EggProductionSystemId { get; set; }

        public EggGrader EggGrader { get; set; }
        public EggProductionSystem EggProductionSystem { get; set; }
    }
}
