/*
 * Registers a single Company seed row through EF Core's HasData, setting only its Id; its other
 * properties keep their defaults.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
  

    public class CompanySeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {


            modelBuilder.Entity<Company>().HasData(
            new Company
            {
                Id = Guid.Empty,//Company
            }
            );
        }

    }
}
