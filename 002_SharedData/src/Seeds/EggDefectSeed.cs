/*
 * Seeds the two egg defect rows as Entity Framework Core seed data, each with a fixed Id, a
 * lowercase machine code and a display name, so that migrations keep the table in step with this
 * list.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class EggDefectSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<EggDefect>().HasData([
                new EggDefect
                {
                    Id = new Guid("01D798B5-1F35-4158-AACF-EC229A5BF2E0"),
                    Code = "dirty",
                    Name = "Sujo"
                },
                new EggDefect
                {
                    Id = new Guid("527FDA19-350B-4A68-A2AF-9578A6BBBA53"),
                    Code = "cracked",
                    Name = "Fissurado"
                }]);
        }
    }
}
