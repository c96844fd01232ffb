/*
 * Supplies the fixed Country rows of the EF Core model. Seed takes the ModelBuilder being
 * configured and registers 27 countries as HasData seed rows, which migrations write as inserts
 * instead of being added at run time. Each row has a hard-coded Guid key, a Portuguese display
 * name and its Iso2 code, so the same key exists in every database built from these migrations.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds;

/// <summary>
/// Static and internal: it keeps no state, and only code in this assembly can call Seed, which must
/// happen while the model is being built.
/// </summary>
internal static class CountrySeed
{
    /// <summary>
    /// Portugal, the country new customers, suppliers and locations start with, and the other EU
    /// member states, by their ISO 3166 two-letter code.
    /// </summary>
    public static void Seed(ModelBuilder modelBuilder)
    {
        // HasData needs every key set explicitly, and migrations match seed rows by key: editing a
        // Name or Iso2 yields an update, while changing or dropping a Guid yields a delete. Stored
        // rows whose CountryId holds the old key then no longer find their country. Audit fields
        // are not set here, so these rows keep CreatedAt and UpdatedAt at default(DateTime),
        // IsDeleted false and null user ids, since migrations do not go through SaveChanges.
        modelBuilder.Entity<Country>().HasData(
            new Country { Id = Guid.Parse("7591267a-93b2-4424-bd20-641e550afdd4"), Name = "Portugal", Iso2 = "PT" },
            new Country { Id = Guid.Parse("72b1883b-bb53-4c61-b2f4-9e18732bd5c4"), Name = "Alemanha", Iso2 = "DE" },
            new Country { Id = Guid.Parse("268cf49d-2236-40ae-b211-dd1693fc3b73"), Name = "Áustria", Iso2 = "AT" },
            new Country { Id = Guid.Parse("327eba0a-9fb0-42ee-9f8e-1b8565728b54"), Name = "Bélgica", Iso2 = "BE" },
            new Country { Id = Guid.Parse("b0e2c69c-cafd-402c-b461-3eed83959b96"), Name = "Bulgária", Iso2 = "BG" },
            new Country { Id = Guid.Parse("131f057c-695f-472a-b716-9e16957c359a"), Name = "Chéquia", Iso2 = "CZ" },
            new Country { Id = Guid.Parse("bdc8a4f9-ef86-48fd-9897-e182553edb92"), Name = "Chipre", Iso2 = "CY" },
            new Country { Id = Guid.Parse("be7c35c1-46ea-4eda-aa61-ec446fd16eb7"), Name = "Croácia", Iso2 = "HR" },
            new Country { Id = Guid.Parse("0bbd81a9-dfbb-4835-9eb9-7b9032bf1c7e"), Name = "Dinamarca", Iso2 = "DK" },
            new Country { Id = Guid.Parse("d61131f1-0ce8-4d25-8a20-59296a9977a5"), Name = "Eslováquia", Iso2 = "SK" },
            new Country { Id = Guid.Parse("a8616f7e-8c59-4fac-9f83-9217a1436cab"), Name = "Eslovénia", Iso2 = "SI" },
            new Country { Id = Guid.Parse("cded8f34-d765-45d2-931a-4167e7c171b9"), Name = "Espanha", Iso2 = "ES" },
            new Country { Id = Guid.Parse("3c794a3b-8054-4763-9bb7-fd1f58f762ad"), Name = "Estónia", Iso2 = "EE" },
            new Country { Id = Guid.Parse("115b7618-6d9d-4d70-b6e3-0dd8e38f16d3"), Name = "Finlândia", Iso2 = "FI" },
            new Country { Id = Guid.Parse("c84c126b-1043-4fec-be53-fb86bda0bdef"), Name = "França", Iso2 = "FR" },
            new Country { Id = Guid.Parse("6d31e4b5-a974-4969-8ac7-7593744d5192"), Name = "Grécia", Iso2 = "GR" },
            new Country { Id = Guid.Parse("e753cc29-3ef8-46d7-8dce-051df2e43e1a"), Name = "Hungria", Iso2 = "HU" },
            new Country { Id = Guid.Parse("c5273020-6b6a-42de-bd0f-444a478a64b2"), Name = "Irlanda", Iso2 = "IE" },
            new Country { Id = Guid.Parse("cdbeddb4-17f0-4107-b675-9acd7fcb7cc4"), Name = "Itália", Iso2 = "IT" },
            new Country { Id = Guid.Parse("b299bddc-ffe8-4778-acd0-58593d5742ca"), Name = "Letónia", Iso2 = "LV" },
            new Country { Id = Guid.Parse("216ca921-91ef-4006-b4d9-0b05ec96a2cd"), Name = "Lituânia", Iso2 = "LT" },
            new Country { Id = Guid.Parse("c8d2301f-96dd-45fd-b99a-fb3e3eee08b3"), Name = "Luxemburgo", Iso2 = "LU" },
            new Country { Id = Guid.Parse("e0a0f048-cd62-47f2-9de4-afe0b4d80666"), Name = "Malta", Iso2 = "MT" },
            new Country { Id = Guid.Parse("238767c4-be58-45da-ab1d-ab7ae5db8c26"), Name = "Países Baixos", Iso2 = "NL" },
            new Country { Id = Guid.Parse("2befe7f3-c28c-429f-a760-f6b76b03d8dd"), Name = "Polónia", Iso2 = "PL" },
            new Country { Id = Guid.Parse("bc866d6a-efa0-41c3-9986-aa18045bbf04"), Name = "Roménia", Iso2 = "RO" },
            new Country { Id = Guid.Parse("b4948313-2454-438c-ae47-08c34cd9084d"), Name = "Suécia", Iso2 = "SE" }
            );
    }
}
