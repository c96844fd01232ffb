/*
 * Seeds the nine terminal screens as EF Core HasData rows, each with a fixed GUID, a display name
 * and a camelCase Code. Three screens are seeded active, eggEntry, eggTransport and
 * transportReceipt, and the remaining six are seeded with IsActive set to false.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds;

internal class TerminalScreenSeed
{
    /// <summary>
    /// Only adds seed rows to the TerminalScreen entity on the given model builder and has no other
    /// effect.
    /// </summary>
    public static void Seed(ModelBuilder modelBuilder)
    {
        // HasData rows are matched by key when migrations are generated, so changing an Id here
        // turns into a delete and an insert of that row, while changing Name, Code or IsActive
        // under an existing Id turns into an update; a new screen needs its own new GUID.
        modelBuilder.Entity<TerminalScreen>().HasData(
            new TerminalScreen
            {
                Id = Guid.Parse("60FDC67F-8EA9-417C-B0AD-1869F18E2247"),
                Name = "Recolha de Ovos",
                Code = "eggEntry",
                IsActive = true,
            },
            new TerminalScreen
            {
                Id = Guid.Parse("8D83AAC4-8D31-4746-B698-82B6DD770813"),
                Name = "Transporte de Ovos",
                Code = "eggTransport",
                IsActive = true,
            },
            new TerminalScreen
            {
                Id = Guid.Parse("C05E3783-2B82-4B9E-979E-3783739D5AE5"),
                Name = "Movimento Internos",
                Code = "internalMovement",
                IsActive = false,
            },
            new TerminalScreen
            {
                Id = Guid.Parse("0B18C620-E3F0-4E1A-B309-42EF9F3D77A1"),
                Name = "Recebimento de Transporte",
                Code = "transportReceipt",
                IsActive = true,
            },
            new TerminalScreen
            {
                Id = Guid.Parse("17D7343B-9D23-4E6E-B00E-E05EAA99549C"),
                Name = "Receção de Mercadorias",
                Code = "supplierReceipt",
                IsActive = false,
            },
            new TerminalScreen
            {
                Id = Guid.Parse("3D978B09-8712-4455-A60F-33B68A96F170"),
                Name = "Expedição",
                Code = "shipping",
                IsActive = false,
            },
            new TerminalScreen
            {
                Id = Guid.Parse("50E3DFEA-B4C4-4480-A2FF-922A7CB7081D"),
                Name = "Produção",
                Code = "production",
                IsActive = false
            },
            new TerminalScreen
            {
                Id = Guid.Parse("2921E236-DF13-4E63-8616-FA0445A7EC7E"),
                Name = "Receção de Ovos",
                Code = "eggsReceipt",
                IsActive = false
            },
            new TerminalScreen
            {
                Id = Guid.Parse("56C11C77-BB1D-4123-B881-CB1E1F2FB8BF"),
                Name = "Transporte Mat. Embalamento",
                Code = "packingMaterialTransport",
                IsActive = false,
            })
            ;
    }
}
