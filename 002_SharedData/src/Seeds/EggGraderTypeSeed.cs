/*
 * Seeds a single egg grader type row as Entity Framework Core seed data, with a fixed Id, a
 * lowercase code and a capitalised display name.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    class EggGraderTypeSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<EggGraderType>().HasData([
                new EggGraderType
                {
                    Id = new Guid("FEA8F5CC-C27B-4EA9-8A86-68D7ED0812E9"),
                    Code ="telvorix",
                    Name ="Telvorix"
                }
            ]);
        }
    }
}
