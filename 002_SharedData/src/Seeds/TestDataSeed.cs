/*
 * Seeds a small set of sample records: one company, two series, an all-screens terminal template,
 * two egg products with their handling-unit quantities, one vehicle, one driver, one customer and
 * one employee. Rows refer to each other, and to rows from other seed classes such as UOMSeed and
 * TerminalTemplateSeed, only through literal Guid values, so each foreign key must be copied
 * exactly. Guid.Parse ignores letter case, so a key written in upper or lower case names the same
 * row.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds
{
    /// <summary>
    /// Being static, the class is used only through Seed. Its rows are added on top of whatever
    /// other seed classes put into the same ModelBuilder.
    /// </summary>
    public static class TestDataSeed
    {
        /// <summary>
        /// Each HasData call below adds rows for one entity type. Editing a value later shows up as
        /// an update in the next migration rather than a new row, as long as the Id stays the same.
        /// </summary>
        public static void Seed(ModelBuilder modelBuilder)
        {
            // CountryId is written in lower case here and in upper case on the Customer below.
            // Guid.Parse returns equal values for both, so the two rows point to the same country.
            modelBuilder.Entity<Company>().HasData(
                new Company
                {
                    Id = Guid.Empty,
                    Name = "Nome Empresa",
                    VatNumber = "000000000",
                    Address = "Morada Empresa",
                    City = "Cidade Empresa",
                    PostalCode = "0000-000",
                    CountryId = Guid.Parse("7591267a-93b2-4424-bd20-641e550afdd4")
                }
            );

            // Both series are active, and they are told apart by Code, CEN and CR1. Their Ids must
            // not clash with any other Series row seeded into the model.
            modelBuilder.Entity<Series>().HasData(
                new Series
                {
                    Id = Guid.Parse("EBCC79D4-342F-45C1-8EFE-499F5F59C272"),
                    Name = "Serie Principal",
                    Code = "CEN",
                    Active = true
                },
                 new Series
                 {
                     Id = Guid.Parse("90A0715F-5B29-471F-BB6F-243DA55EE9EE"),
                     Name = "CR1",
                     Code = "CR1",
                     Active = true
                 }
            );

            // This is a third template alongside the two from TerminalTemplateSeed. Its Id must
            // differ from both, since all HasData rows for one entity type share one key space in
            // the model.
            modelBuilder.Entity<TerminalTemplate>().HasData(
                new TerminalTemplate
                {
                    Id = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    Name = "Todos"
                }
            );

            // Seven links with SortOrder running from 0 to 6 without gaps. The first four screens
            // are the ones TerminalTemplateSeed splits across two templates, now in one sequence.
            // The Casa de Ovos pair takes 0 and 1, the Receção pair takes 2 and 3, and three
            // further screens take 4 to 6.
            modelBuilder.Entity<TerminalTemplateScreen>().HasData(
                // Todos
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("E56D81F0-24BC-44E2-88A7-5C026D920E19"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("60FDC67F-8EA9-417C-B0AD-1869F18E2247"),
                    SortOrder = 0
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("E52329C4-574B-417C-BD3E-C7BE60F4DB23"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("8D83AAC4-8D31-4746-B698-82B6DD770813"),
                    SortOrder = 1
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("931E39AC-62CC-478F-B33C-23A0366CC164"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("0B18C620-E3F0-4E1A-B309-42EF9F3D77A1"),
                    SortOrder = 2
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("8827B833-07BC-43EE-9D78-48CCE901846F"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("17D7343B-9D23-4E6E-B00E-E05EAA99549C"),
                    SortOrder = 3
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("44618AF3-DC09-4A6E-9BCB-E34CFEFFC7FB"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("C05E3783-2B82-4B9E-979E-3783739D5AE5"),
                    SortOrder = 4
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("EFB0EFC2-6B86-4BF3-B3F9-542C63E41A36"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("50E3DFEA-B4C4-4480-A2FF-922A7CB7081D"),
                    SortOrder = 5
                },
                new TerminalTemplateScreen
                {
                    Id = Guid.Parse("78B69462-62FE-48AA-B5BC-EBAAE3597DA1"),
                    TerminalTemplateId = Guid.Parse("BB54C22F-D8C3-48CD-88C1-5C86BAB851F5"),
                    TerminalScreenId = Guid.Parse("3D978B09-8712-4455-A60F-33B68A96F170"),
                    SortOrder = 6
                }
            );

            // The two products share all fields except Id, Reference, Name and
            // EggProductionSystemId. Both use the UOM that UOMSeed seeds as Dúzia, the same egg
            // grade and an ExpirationDays of 28. Reference values are nine characters with leading
            // zeros, kept exactly because they are strings.
            modelBuilder.Entity<Product>().HasData(
                new Product
                {
                    Id = Guid.Parse("FB15F7B3-1D0D-4DA9-9991-DE9925AA0D56"),
                    Reference = "000000001",
                    Name = "OVO FRESCO CAT A - SOLO",
                    ProductTypeId = Guid.Parse("8af6e5e7-4258-42f0-9c67-4482518079d1"), //Ovos
                    UOMId = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923"),
                    EggGradeId = Guid.Parse("00810bea-164e-4f81-ab39-ace600a7876a"),
                    EggProductionSystemId = Guid.Parse("0b895690-9c81-48ea-a8c0-8209c86b3baa"),
                    ExpirationDays = 28,
                    ActivityStatusId = Guid.Parse("502D2AB7-2356-476A-92C9-E77637C5B642") // Sempre em produção
                },
                new Product
                {
                    Id = Guid.Parse("721F18FB-63F0-4569-894A-A62FC38D3696"),
                    Reference = "000000002",
                    Name = "OVO FRESCO CAT A - GAIOLAS",
                    ProductTypeId = Guid.Parse("8af6e5e7-4258-42f0-9c67-4482518079d1"), //Ovos
                    UOMId = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923"),
                    EggGradeId = Guid.Parse("00810bea-164e-4f81-ab39-ace600a7876a"),
                    EggProductionSystemId = Guid.Parse("1ff59cca-cda7-49c8-aad9-bceb0e667323"),
                    ExpirationDays = 28,
                    ActivityStatusId = Guid.Parse("502D2AB7-2356-476A-92C9-E77637C5B642") // Sempre em produção
                }
                );

            // Each product gets one mapping to the same handling unit type, with Quantity 720
            // expressed in the Dúzia UOM, which has Factor 12 in UOMSeed. ProductId must match a
            // product Id above exactly. For example, the mapping with Id 39C32112 points at
            // FB15F7B3, the SOLO product.
            modelBuilder.Entity<ProductHandlingUnitTypeMapping>().HasData(
                new ProductHandlingUnitTypeMapping
                {
                    Id = Guid.Parse("39C32112-9E28-4A8D-8F02-1C76B124778E"),
                    ProductId = Guid.Parse("FB15F7B3-1D0D-4DA9-9991-DE9925AA0D56"),
                    HandlingUnitTypeId = Guid.Parse("9E11699F-333C-48BD-98B1-2FA1C3FE65E1"),
                    UOMId = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923"),
                    Quantity = 720
                },
                new ProductHandlingUnitTypeMapping
                {
                    Id = Guid.Parse("B6EDB5DD-A059-4EA6-B76F-022114C522E0"),
                    ProductId = Guid.Parse("721F18FB-63F0-4569-894A-A62FC38D3696"),
                    HandlingUnitTypeId = Guid.Parse("9E11699F-333C-48BD-98B1-2FA1C3FE65E1"),
                    UOMId = Guid.Parse("671e777c-2576-4667-97ce-a6e16af0f923"),
                    Quantity = 720
                }
                );

            // A single active vehicle. Nothing else in this file refers to its Id.
            modelBuilder.Entity<Vehicle>().HasData(
                new Vehicle
                {
                    Id = Guid.Parse("E94CC981-3D7A-42F7-95F6-DCDD4F5E133B"),
                    LicensePlate = "00-00-00",
                    Model = "Viatura Teste",
                    Active = true
                }
                );

            // A single active driver. Like the vehicle, no other row seeded here points at it.
            modelBuilder.Entity<Driver>().HasData(
                new Driver
                {
                    Id = Guid.Parse("992DBB5F-4963-4211-B31A-DA3C0611BC88"),
                    Name = "Motorista Teste",
                    Active = true
                }
                );

            // Code and VatNumber are strings, so their digits are stored exactly as written.
            // CountryId names the same country as the company row, differing only in letter case.
            modelBuilder.Entity<Customer>().HasData(
                new Customer
                {
                    Id = Guid.Parse("9700B975-E08B-4504-82F5-0A4191CB75CA"),
                    Code = "999999",
                    VatNumber = "999999990",
                    Name = "Cliente Exemplo Lda (C)",
                    Address = "Rua Exemplo 1",
                    City = "Lisboa",
                    PostalCode = "1000-001",
                    CountryId = Guid.Parse("7591267A-93B2-4424-BD20-641E550AFDD4"),
                    Active = true
                }
                );

            // Employee marks activity with IsActive, where the other entities here use Active.
            // Copying a block between entity types therefore needs that property renamed.
            modelBuilder.Entity<Employee>().HasData(
    new Employee
    {
        Id = Guid.Parse("94D570FA-6DC7-46EB-9283-5D7607FE31D7"), // Fixed GUID for consistency in tests
        Code = "1",
        Name = "Funcionário Teste",                     // Full name of the test employee
        WorkEmail = "teste@teste.example",
        IsActive = true
    }
);

        }
    }
}
