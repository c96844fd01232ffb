/*
 * Seeds the four egg production systems as Entity Framework Core seed data. Unlike the other seeds
 * here, Code is numeric, running from 0 to 3 in list order, while Id stays the key migrations use
 * to track each row.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    class EggProductionSystemSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<EggProductionSystem>().HasData([
                new EggProductionSystem
                {
                    // Code starts at 0. Anything that looks these rows up by Code relies on the
                    // numbers staying as they are, even if the names change.
                    Id = new Guid("22d00a39-55a7-40c9-9b3d-725ee3cc0e26"),
                    Code = 0,
                    Name = "Biológico"
                },
                new EggProductionSystem
                {
                    Id = new Guid("0bd5ca39-2d49-4a13-a272-00b17d92e2d2"),
                    Code = 1,
                    Name = "Ar Livre"
                },
                new EggProductionSystem
                {
                    Id = new Guid("0b895690-9c81-48ea-a8c0-8209c86b3baa"),
                    Code = 2,
                    Name = "Solo"
                },
                new EggProductionSystem
                {
                    Id = new Guid("1ff59cca-cda7-49c8-aad9-bceb0e667323"),
                    Code = 3,
                    Name = "Gaiolas Melhoradas"
                }
                    ]);
        }
    }
}
