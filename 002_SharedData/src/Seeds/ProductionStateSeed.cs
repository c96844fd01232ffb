/*
 * Seeds six production states as Entity Framework Core seed data, each with a fixed Id, a code, a
 * display name and a hex colour string. The rows run draft, pending, ready, inProgress, stopped,
 * finished, and that is the order in which they are passed to HasData.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class ProductionStateSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            // The inProgress and finished states share the colour #28A745, so the colour alone
            // does not tell those two states apart.
            modelBuilder.Entity<ProductionState>().HasData([
                new ProductionState
                {
                    // Fixed Ids let migrations recognise each state row. Changing one drops the
                    // old row and inserts a new one, which breaks any stored reference to that
                    // state.
                    Id = new Guid("8C5F1415-FD8C-41BF-AFB4-01AB19CD724B"),
                    Code ="draft",
                    Name = "Rascunho",
                    Color = "#A0AEC0"
                },
                new ProductionState
                {
                    Id = new Guid("E0DAB92F-C683-4016-9B1B-D4719E86207E"),
                    Code = "pending",
                    Name = "Pendente",
                    Color = "#E99D00"
                },
                new ProductionState
                {
                    Id = new Guid("7DF641F6-C58A-477C-BBBB-43585EC068B2"),
                    Code = "ready",
                    Name = "Pronto",
                    Color = "#17A2B8"
                },
                new ProductionState
                {
                    Id = new Guid("84B0B63B-0244-4228-BC82-4F4C7BEC224D"),
                    Code = "inProgress",
                    Name = "Em execução",
                    Color = "#28A745"
                },
                new ProductionState
                {
                    Id = new Guid("8536E131-0C24-40BD-84A4-2E6FD70246BC"),
                    Code = "stopped",
                    Name = "Parado",
                    Color = "#6C757D"
                },
                new ProductionState
                {
                    Id = new Guid("CC90888C-2EF0-4A16-800C-8D6BAE50C74A"),
                    Code = "finished",
                    Name = "Concluido",
                    Color = "#28A745"
                },
            ]);
        }
    }
}
