/*
 * Seeds the seven production run statuses as Entity Framework Core seed data. Each has a fixed Id,
 * a lowercase code, a display name and an IsActive flag.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class ProductionRunStatusSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            // Rows are listed alphabetically by Code rather than in any run sequence, so their
            // order here says nothing about which status follows which. Every row has IsActive set
            // to true.
            modelBuilder.Entity<ProductionRunStatus>().HasData([
                new ProductionRunStatus
                {
                    // Codes use lowercase with underscores, such as in_progress, unlike
                    // ProductionStateSeed, which spells the running state inProgress. Any text
                    // lookup must use the exact spelling of the table it targets. Changing an Id
                    // makes the next migration drop and re-insert that row.
                    Id = new Guid("EC9EE198-2240-4962-916E-A9C9CCDECB8C"),
                    Code = "canceled",
                    Name = "Cancelado",
                    IsActive = true,
                },
                new ProductionRunStatus
                {
                    Id = new Guid("CB28F0E9-77CB-420B-9ADC-D24A81ACED2B"),
                    Code = "draft",
                    Name = "Rascunho",
                    IsActive = true,
                },
                new ProductionRunStatus
                {
                    Id = new Guid("E0D93C99-0B6B-4074-8FCC-ECFB680E5F12"),
                    Code = "finished",
                    Name = "Finalizado",
                    IsActive = true,
                },
                new ProductionRunStatus
                {
                    Id = new Guid("01F9D154-599C-4980-AB0E-D53414224425"),
                    Code = "in_progress",
                    Name = "Em Progresso",
                    IsActive = true,
                },
                new ProductionRunStatus
                {
                    Id = new Guid("EAAB24D6-6C89-4895-BD08-8D59FF71BD99"),
                    Code = "open",
                    Name = "Aberto",
                    IsActive = true,
                },
                new ProductionRunStatus
                {
                    Id = new Guid("AB739347-B357-47A8-B4F2-60ED21AAB05A"),
                    Code = "ready",
                    Name = "Preparado",
                    IsActive = true,
                },
                new ProductionRunStatus
                {
                    Id = new Guid("47AF2DC7-927F-486A-9C40-0F040EB23C46"),
                    Code = "stopped",
                    Name = "Parado",
                    IsActive = true,
                }
            ]);
        }
    }
}
