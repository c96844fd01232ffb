/*
 * Seeds four egg size bands, S, M, L and XL, as Entity Framework Core seed data, each bounded by
 * MinWeight and MaxWeight.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    class EggSizeSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            // Uses the params overload of HasData rather than a collection. Neighbouring bands
            // share their edge values (S 0–53, M 53–63, L 63–73), so a weight of 60 falls only in
            // M. A weight of exactly 53 matches both the S maximum and the M minimum, which leaves
            // the reader of these bands to decide which bound is inclusive. XL has a null
            // MaxWeight, so it has no upper limit.
            modelBuilder.Entity<EggSize>()
                .HasData(
                    new EggSize
                    {
                        Id = new Guid("3b977cc0-9196-4b79-91f7-bf2ddf70b290"),
                        Code = "S",
                        Name = "Pequeno",
                        MinWeight = 0,
                        MaxWeight = 53
                    },
                    new EggSize
                    {
                        Id = new Guid("09c7dd48-541f-4172-b4b9-d6a42c5b5f0b"),
                        Code = "M",
                        Name = "Médio",
                        MinWeight = 53,
                        MaxWeight = 63
                    },
                    new EggSize
                    {
                        Id = new Guid("d617c125-032b-4c5e-b25d-15ed69346c68"),
                        Code = "L",
                        Name = "Grande",
                        MinWeight = 63,
                        MaxWeight = 73
                    },
                    new EggSize
                    {
                        Id = new Guid("50022f69-ad05-428a-8db4-7a474164bbf0"),
                        Code = "XL",
                        Name = "Gigante",
                        MinWeight = 73,
                        MaxWeight = null
                    });
        }
    }
}
