/*
 * Seeds the four terminal kinds, fixed, egg house, handheld and print server, as EF Core HasData
 * rows with hard-coded GUIDs and codes, so the same keys exist in every migrated database.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds;

internal static class TerminalTypeSeed
{
    public static void Seed(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<TerminalType>().HasData(
            new TerminalType { Id = Guid.Parse("310D05B5-0217-45F5-BE41-1AD235537EA1"), Code = "fixed", Name = "Fixo" },
            new TerminalType { Id = Guid.Parse("56BAD1CD-1B3E-4741-9600-1C18CA391656"), Code = "eggHouse", Name = "Casa de Ovos" },
            new TerminalType { Id = Guid.Parse("8156F882-E953-43E5-9F34-0F960B3F32C8"), Code = "handheld", Name = "PDA" },
            new TerminalType { Id = Guid.Parse("9AA0F7BE-B667-4340-A392-D1CA54C9A2F7"), Code = "printServer", Name = "Servidor de Impressão" }
            ) ;
    }
}
