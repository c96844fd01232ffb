/*
 * Seeds egg grades A and B as Entity Framework Core seed data; in both rows Code and Name hold the
 * same letter.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class EggGradeSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<EggGrade>().HasData([
                new EggGrade
                {
                    // Keep these Ids fixed, since migrations match seed rows by key.
                    Id = new Guid("00810bea-164e-4f81-ab39-ace600a7876a"),
                    Code = "A",
                    Name = "A"
                },
                new EggGrade
                {
                    Id = new Guid("63a469b5-ddc9-4625-bbf2-8183dac9dd02"),
                    Code ="B",
                    Name ="B"
                }]);
        }
    }
}
