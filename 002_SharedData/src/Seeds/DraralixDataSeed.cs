/*
 * Registers fixed seed rows for one egg grading setup through EF Core's HasData: a grader and its
 * production-system text mappings, ribbon and egg products, egg-size links per product, and one
 * bill of materials with two lines. Rows are tied together only by repeated Guid literals, so the
 * grader Id, the product Ids and the BOM Id each appear in several places and must be changed
 * together. Guid parsing ignores letter case, so the upper- and lower-case spellings of one Guid
 * here refer to the same row. Nothing is written to a database here; migrations generated from the
 * model turn these rows into insert, update or delete steps.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    /// <summary>
    /// Holds no state, so calling Seed twice on the same builder would register every Id again, and
    /// EF Core rejects a second seed entity with a key it already has.
    /// </summary>
    public static class DraralixDataSeed
    {
        /// <summary>
        /// Only registers rows for six entity types on the given builder. Editing a non-key value
        /// here makes the next generated migration update that row. Editing an Id makes it delete
        /// the old row and insert a new one.
        /// </summary>
        public static void Seed(ModelBuilder modelBuilder)
        {

            // HasData needs the primary key set explicitly, and this Id is the value that every
            // mapping row below repeats as EggGraderId. The type and location Ids are written as
            // given with no lookup. The import and export folders are stored as plain text, not
            // checked here.
            modelBuilder.Entity<EggGrader>().HasData(
            new EggGrader
            {
                Id = new Guid("5FFA1109-5AAE-4E6E-BABF-0AE497E5BA27"),
                Name = "Telvorix 500",
                MachineNumber = 33361,
                EggGraderTypeId = new Guid("FEA8F5CC-C27B-4EA9-8A86-68D7ED0812E9"),
                LocationId = new Guid("36B28DEF-B4D0-4BAA-BB81-FA06AA11F446"),
                ImportPath = @"C:\telvorix\Import",
                ExportPath = @"C:\telvorix\Export"
            }
            );

            // All four rows belong to the grader above and pair a production system Id with the
            // text used for it, each prefixed by a two-digit code from 00 to 03. The third row's
            // system Id is the same Guid, in lower case, that four egg products below carry as
            // EggProductionSystemId.
            modelBuilder.Entity<EggGraderProductionSystemMapping>().HasData(
                new EggGraderProductionSystemMapping
                {
                    Id = new Guid("2E8094F2-3E46-4D85-8B63-BDEBDDD87B34"),//Biológico
                    EggGraderId = new Guid("5FFA1109-5AAE-4E6E-BABF-0AE497E5BA27"),
                    EggProductionSystemId = new Guid("22d00a39-55a7-40c9-9b3d-725ee3cc0e26"),
                    EggGraderStringId = "00 - Biológico"
                },
                new EggGraderProductionSystemMapping
                {
                    Id = new Guid("F1EED1E6-5983-45B4-BC78-3FCC612AAF7C"),//Ar Livre
                    EggGraderId = new Guid("5FFA1109-5AAE-4E6E-BABF-0AE497E5BA27"),
                    EggProductionSystemId = new Guid("0bd5ca39-2d49-4a13-a272-00b17d92e2d2"),
                    EggGraderStringId = "01 - Ar Livre"
                },
                new EggGraderProductionSystemMapping
                {
                    Id = new Guid("23FE2DB4-7E4A-49EF-A452-6ED38901A423"),//Chão
                    EggGraderId = new Guid("5FFA1109-5AAE-4E6E-BABF-0AE497E5BA27"),
                    EggProductionSystemId = new Guid("0b895690-9c81-48ea-a8c0-8209c86b3baa"),
                    EggGraderStringId = "02 - Chão"
                },
                new EggGraderProductionSystemMapping
                {
                    Id = new Guid("40E36659-96CB-431B-B0A2-387EF593AAC3"),//Gaiolas
                    EggGraderId = new Guid("5FFA1109-5AAE-4E6E-BABF-0AE497E5BA27"),
                    EggProductionSystemId = new Guid("1ff59cca-cda7-49c8-aad9-bceb0e667323"),
                    EggGraderStringId = "03 - Gaiolas"
                }
            );

            // First of three separate HasData calls for Product. EF Core gathers them into one
            // seed set, so each product Id must stay unique across all three. This ribbon row has
            // its own ProductTypeId and shares UOMId 671e777c with several egg products and with
            // the first BOM line.
            modelBuilder.Entity<Product>().HasData(
                            new Product
                            {
                                Id = new Guid("BB0F4334-6C68-4FE3-91C9-F9AB17798AF0"),
                                ProductTypeId = new Guid("168d0edb-1e4d-47c1-b6cb-9cc76838eec3"),
                                Reference = "223200300000",
                                Name = "THERMAL TRANSFER RIBBON 110MM X 450M",
                                UOMId = new Guid("671e777c-2576-4667-97ce-a6e16af0f923"),
                                ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642")
                            }
                            );

            // Nine egg products, all with the same ProductTypeId, EggGradeId and ActivityStatusId.
            // Only the four rows whose names begin "OVO EMB." set EggProductionSystemId, and the
            // other five leave it unset. Units vary per row: for example 935B3FDD uses 671e777c
            // while CE52F945 uses FB33E927.
            modelBuilder.Entity<Product>().HasData(
                //All Eggs
                                    new Product { Id = new Guid("935B3FDD-8B1F-4D50-9C86-6965BF688C70"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "241201200000",GTIN="5601009925735", Name = "OVO EMB. CLASSE XL - P.DOCE 12 UN.", UOMId = new Guid("671e777c-2576-4667-97ce-a6e16af0f923"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642"),EggProductionSystemId = new Guid("0B895690-9C81-48EA-A8C0-8209C86B3BAA") },
                                    new Product { Id = new Guid("BF057860-06F4-46EA-9A34-BB4D5F437751"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "233101100000",GTIN="5606491041017", Name = "Gigante ESP pack 10", UOMId = new Guid("BA0D7698-833C-4EC6-9FF3-D4264C78DE83"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642") },
                                    new Product { Id = new Guid("9E408556-0236-4558-95C9-8BCDB137AF86"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "233200700000",GTIN="5606491000182", Name = "Omega3 6UN M/L", UOMId = new Guid("6815BB44-2852-400A-8C3C-46D6810DCCFD"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642") },
                                    new Product { Id = new Guid("CE52F945-01D4-449C-92E2-3D8314915F79"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "241301200000",GTIN="5601009920303", Name = "OVO EMB. CLASSE L - P.DOCE 12 UN.", UOMId = new Guid("FB33E927-0821-4C87-B1F5-6B0793BCE792"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642"),EggProductionSystemId = new Guid("0B895690-9C81-48EA-A8C0-8209C86B3BAA") },
                                    new Product { Id = new Guid("556F2843-A176-4082-B25B-2732AFAC438C"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "241401200000",GTIN="5601009992591", Name = "OVO EMB. CLASSE M - P.DOCE 12 UN.", UOMId = new Guid("671e777c-2576-4667-97ce-a6e16af0f923"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642"),EggProductionSystemId = new Guid("0B895690-9C81-48EA-A8C0-8209C86B3BAA") },
                                    new Product { Id = new Guid("C1DC08A0-8EFB-40AB-92E9-65E7010D6369"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "241501200000",GTIN="5601009929818", Name = "OVO EMB. CLASSE S - P.DOCE 12 UN.", UOMId = new Guid("FB33E927-0821-4C87-B1F5-6B0793BCE792"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642"),EggProductionSystemId = new Guid("0B895690-9C81-48EA-A8C0-8209C86B3BAA") },
                                    new Product { Id = new Guid("ABDC045D-75E7-466D-8129-8F957689BD0B"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "242130500000",GTIN="5601227002324", Name = "OVO MCHEF 5 DUZ. L IND.", UOMId = new Guid("FB33E927-0821-4C87-B1F5-6B0793BCE792"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642") },
                                    new Product { Id = new Guid("90DD819C-ACDB-4008-A27E-B907706792D9"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "242131500000",GTIN="5601227001907", Name = "OVO MCHEF 15 DUZ. L IND.", UOMId = new Guid("FB33E927-0821-4C87-B1F5-6B0793BCE792"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642") },
                                    new Product { Id = new Guid("CDB6413E-9BFF-4BD0-8477-EF12DDA5FD1F"), ProductTypeId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3"), Reference = "242140500000",GTIN="5601227002317", Name = "OVO MCHEF 5 DUZ. M IND.", UOMId = new Guid("FB33E927-0821-4C87-B1F5-6B0793BCE792"),EggGradeId=new Guid("00810bea-164e-4f81-ab39-ace600a7876a"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642") }
                            );
            // Every one of the nine egg products above gets at least one row. Product 9E408556 has
            // two rows with different size Ids, so a product may map to several sizes. One size Id
            // may also serve many products: d617c125 appears on four rows, for 9E408556, CE52F945,
            // ABDC045D and 90DD819C.
            modelBuilder.Entity<ProductEggSizeMapping>().HasData(
                //XL
                new ProductEggSizeMapping { Id = new Guid("4C9331BF-61A6-4B91-8BF3-B19A77E4CDBA"), ProductId = new Guid("935B3FDD-8B1F-4D50-9C86-6965BF688C70"), EggSizeId = new Guid("50022f69-ad05-428a-8db4-7a474164bbf0") },
                new ProductEggSizeMapping { Id = new Guid("F68C3AA1-A977-4237-8256-65D6BC393F24"), ProductId = new Guid("BF057860-06F4-46EA-9A34-BB4D5F437751"), EggSizeId = new Guid("50022f69-ad05-428a-8db4-7a474164bbf0") },
                new ProductEggSizeMapping { Id = new Guid("02630416-BA19-47A6-A5EF-686161DCC373"), ProductId = new Guid("9E408556-0236-4558-95C9-8BCDB137AF86"), EggSizeId = new Guid("09c7dd48-541f-4172-b4b9-d6a42c5b5f0b") },
                new ProductEggSizeMapping { Id = new Guid("B963FB67-437A-4DCF-8502-477788A8A403"), ProductId = new Guid("9E408556-0236-4558-95C9-8BCDB137AF86"), EggSizeId = new Guid("d617c125-032b-4c5e-b25d-15ed69346c68") },
                new ProductEggSizeMapping { Id = new Guid("7B221687-5B2B-4F99-A65F-EC4191EE6BA9"), ProductId = new Guid("CE52F945-01D4-449C-92E2-3D8314915F79"), EggSizeId = new Guid("d617c125-032b-4c5e-b25d-15ed69346c68") },
                new ProductEggSizeMapping { Id = new Guid("FDE1EFFA-EF23-447C-9B64-BC4CDFC70C52"), ProductId = new Guid("556F2843-A176-4082-B25B-2732AFAC438C"), EggSizeId = new Guid("09c7dd48-541f-4172-b4b9-d6a42c5b5f0b") },
                //S
                new ProductEggSizeMapping { Id = new Guid("107D1BE9-DA34-4E8E-B67F-5D15E3B1EBBB"), ProductId = new Guid("C1DC08A0-8EFB-40AB-92E9-65E7010D6369"), EggSizeId = new Guid("3b977cc0-9196-4b79-91f7-bf2ddf70b290") },

                new ProductEggSizeMapping { Id = new Guid("18A83B3E-B90E-4DE6-A715-EEE946A658E0"), ProductId = new Guid("ABDC045D-75E7-466D-8129-8F957689BD0B"), EggSizeId = new Guid("d617c125-032b-4c5e-b25d-15ed69346c68") },
                new ProductEggSizeMapping { Id = new Guid("A2BD4E07-9BAC-47FB-B75C-826274DBB84A"), ProductId = new Guid("90DD819C-ACDB-4008-A27E-B907706792D9"), EggSizeId = new Guid("d617c125-032b-4c5e-b25d-15ed69346c68")},
                new ProductEggSizeMapping { Id = new Guid("A1D59E93-61E7-4940-A094-DED6943A594E"), ProductId = new Guid("CDB6413E-9BFF-4BD0-8477-EF12DDA5FD1F"), EggSizeId = new Guid("09c7dd48-541f-4172-b4b9-d6a42c5b5f0b") }
            );

            // Third Product call, a single row with a third ProductTypeId. Its GTIN has 14 digits
            // with a leading zero, which is kept because the value is written as a string. The
            // second BOM line below points at this product and uses the same UOMId.
            modelBuilder.Entity<Product>().HasData(
                new Product { Id = new Guid("112E5EED-F3F0-4DBA-ABD5-86480BD951DD"), ProductTypeId = new Guid("3f2bc49f-006e-4e8e-a2f7-a600417f2c07"), Reference = "20000157", GTIN= "08435315914537", Name = "CEMOPOL - PINGO DOCE SOLO 1X12 CL.L IMP.DIR.", UOMId = new Guid("4f36f3fe-f2b6-4e92-8e3f-cce7c21c05d1"), ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642") }

                );

            // One BOM, named FT, for the egg product CE52F945 seeded above. Its Id is repeated as
            // BOMId in both lines below, which is the only link between the header and its lines.
            modelBuilder.Entity<BOM>().HasData(
                new BOM { Id = new Guid("3B9D8986-9840-4D20-8D6D-9F59F5E8AA80"), ProductId = new Guid("CE52F945-01D4-449C-92E2-3D8314915F79"), Name="FT", ActivityStatusId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642")}
                );

            // Each line names its own unit rather than taking one from the BOM or product: 12 of
            // product FB15F7B3 in unit 671E777C, and 144 of product 112E5EED in unit 4F36F3FE.
            // Quantities are stored exactly as written, with no unit conversion here.
            modelBuilder.Entity<BOMLine>().HasData(
                new BOMLine
                {
                    Id = new Guid("8C965E15-55B4-4912-A564-0792497B7BD6"),
                    BOMId = new Guid("3B9D8986-9840-4D20-8D6D-9F59F5E8AA80"),
                    ProductId = new Guid("FB15F7B3-1D0D-4DA9-9991-DE9925AA0D56"),
                    ProductQuantity = 12,
                    UOMId = new Guid("671E777C-2576-4667-97CE-A6E16AF0F923")
                },
                new BOMLine
                {
                    Id = new Guid("A14F5BFD-EBC6-4A86-9B5B-72DADC315F12"),
                    BOMId = new Guid("3B9D8986-9840-4D20-8D6D-9F59F5E8AA80"),
                    ProductId = new Guid("112E5EED-F3F0-4DBA-ABD5-86480BD951DD"),
                    ProductQuantity = 144,
                    UOMId = new Guid("4F36F3FE-F2B6-4E92-8E3F-CCE7C21C05D1"),
                }
                );
        }
        

    }
}
