/*
 * Seeds five count units in the Unidade category, each with a Factor measured against the single
 * reference unit. That reference unit is Unidade itself, with Factor 1. TestDataSeed refers to the
 * Dúzia row by its Id for both products and their handling-unit mappings, so that Id must stay
 * stable.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds
{
    /// <summary>
    /// The class is internal, and its only member is the static Seed method.
    /// </summary>
    internal class UOMSeed
    {
        public static void Seed(ModelBuilder modelBuilder)
        {
            // Exactly one row has IsReferenceUnit set to true, and it has Factor 1. The others are
            // whole multiples of it: Meia Dúzia 6, Dezena 10, Dúzia 12 and Dúzia e Meia 18. So
            // Dúzia e Meia equals three Meia Dúzia, since 18 / 6 = 3. Abbreviation is plain text,
            // and "1,5 dz" uses a comma as the decimal separator.
            modelBuilder.Entity<UOM>().HasData(
                new UOM
                {
                    Id = Guid.Parse("4f36f3fe-f2b6-4e92-8e3f-cce7c21c05d1"),
                    Name = "Unidade",
                    Abbreviation = "un",
                    CategoryId = Guid.Parse("56151cc1-17d6-4ff6-8479-11dc57729551"),
                    Factor = 1,
                    IsReferenceUnit = true,
                    Active = true
                },
                new UOM
                {
                    Id = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923"),
                    Name = "Dúzia",
                    Abbreviation = "dz",
                    CategoryId = Guid.Parse("56151cc1-17d6-4ff6-8479-11dc57729551"),
                    Factor = 12,
                    IsReferenceUnit = false,
                    Active = true
                },
                 new UOM
                 {
                     Id = Guid.Parse("6815BB44-2852-400A-8C3C-46D6810DCCFD"),
                     Name = "Meia Dúzia",
                     Abbreviation = "1/2 dz",
                     CategoryId = Guid.Parse("56151cc1-17d6-4ff6-8479-11dc57729551"),
                     Factor = 6,
                     IsReferenceUnit = false,
                     Active = true
                 },
                  new UOM
                  {
                      Id = Guid.Parse("FB33E927-0821-4C87-B1F5-6B0793BCE792"),
                      Name = "Dúzia e Meia",
                      Abbreviation = "1,5 dz",
                      CategoryId = Guid.Parse("56151cc1-17d6-4ff6-8479-11dc57729551"),
                      Factor = 18,
                      IsReferenceUnit = false,
                      Active = true
                  },
                  new UOM
                  {
                      Id = Guid.Parse("BA0D7698-833C-4EC6-9FF3-D4264C78DE83"),
                      Name = "Dezena",
                      Abbreviation = "dezena",
                      CategoryId = Guid.Parse("56151cc1-17d6-4ff6-8479-11dc57729551"),
                      Factor = 10,
                      IsReferenceUnit = false,
                      Active = true
                  }
            );
        }
    }
}
