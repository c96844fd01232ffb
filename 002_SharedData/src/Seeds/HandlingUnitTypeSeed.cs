/*
 * Registers one active handling unit type, code PAL, as EF Core seed data; its fixed Guid Id lets
 * later migrations treat it as the same row.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    static class HandlingUnitTypeSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {


            modelBuilder.Entity<HandlingUnitType>().HasData(
            new HandlingUnitType
            {
                Id = new Guid("9E11699F-333C-48BD-98B1-2FA1C3FE65E1"),
                Code = "PAL",
                Name = "Palete",
                Active = true
            }
            );
        }
    }
}
