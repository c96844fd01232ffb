/*
 * Seeds two production run supply statuses, active and waiting, as Entity Framework Core seed
 * data, each with a display colour stored as a # followed by six hex digits.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class ProductionRunSupplyStatusSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProductionRunSupplyStatus>().HasData([
                new ProductionRunSupplyStatus
                {
                    // The colour is plain text that nothing here validates. Waiting uses the same
                    // colour string as the pending ProductionState.
                    Id = new Guid("43695911-35EC-497D-9BFE-2089BF768AE6"),
                    Code = "active",
                    Name = "Ativo",
                    Color = "#28A745"
                },
                new ProductionRunSupplyStatus
                {
                    Id = new Guid("A416461E-0E2A-4EE2-9385-7A1E3DE4615F"),
                    Code = "waiting",
                    Name = "Em Espera",
                    Color = "#E99D00"
                }
            ]);
        }
    }
}
