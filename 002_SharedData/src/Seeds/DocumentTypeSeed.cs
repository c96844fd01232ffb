/*
 * Registers the fixed set of document types as Entity Framework Core seed data, so that migrations
 * insert, update or delete these rows to match the list. Each row pairs a short code and a display
 * description with an OperationTypeCode enum value and an AffectsStock flag. Several codes share
 * one operation type: AS and SI use OperationTypeCode.AS, EC, EX and DF use OperationTypeCode.OC,
 * and RF and RM use OperationTypeCode.CO.
 */
using Shared.Data.Entities;
using Shared.Data.Enums;
using Microsoft.EntityFrameworkCore;

namespace Shared.Data.Seeds
{
    /// <summary>
    /// Holds no state; its one method only adds rows to the model it is given.
    /// </summary>
    static class DocumentTypeSeed
    {
        /// <summary>
        /// Has to run while the model is being built, because HasData only records rows in the
        /// ModelBuilder. Nothing reaches the database until a migration generated from that model
        /// is applied.
        /// </summary>
        public static void Seed(ModelBuilder modelBuilder)
        {
            // Passes all eleven rows in one collection expression. Only EC and RF set AffectsStock
            // to false, and every other type is marked as moving stock.
            modelBuilder.Entity<DocumentType>().HasData([
                new DocumentType
                {
                    // Ids are fixed literals because seeded rows are matched by primary key across
                    // migrations. Changing one makes the next migration delete the old row and
                    // insert a new one, which breaks any row that points at it. Guid parsing
                    // ignores letter case, so mixing upper and lower case in these Ids changes
                    // nothing.
                    Id = new Guid("494C21E5-A289-430D-9C6B-CC152906FE3D"),
                    Code = "AS",
                    Description = "Ajuste de Stock",
                    OperationTypeCode = OperationTypeCode.AS,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("A1BFCA22-4622-489A-8CD7-AF398C983009"),
                    Code = "EC",
                    Description = "Encomenda de Cliente",
                    OperationTypeCode = OperationTypeCode.OC,
                    AffectsStock = false,
                },
                new DocumentType
                {
                    Id = new Guid("5B6C87DD-55C7-49F3-A0CE-B2131D09A190"),
                    Code = "EX",
                    Description = "Expediçao",
                    OperationTypeCode = OperationTypeCode.OC,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("705915e7-5ee3-485d-9efb-f2856df97ce8"),
                    Code = "GR",
                    Description = "Guia de Recolha",
                    OperationTypeCode = OperationTypeCode.TF,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("9a8d35a9-db03-4725-9e34-f01ff85d696d"),
                    Code = "GT",
                    Description = "Guia de Transporte",
                    OperationTypeCode = OperationTypeCode.TRF,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("36EE2DCE-BEB4-434A-89D7-921CADF8AED2"),
                    Code = "MS",
                    Description = "Movimento Interno",
                    OperationTypeCode = OperationTypeCode.MI,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("E5A5D53F-970E-409C-ACFC-E72876B2BF35"),
                    Code = "OP",
                    Description = "Ordem de Produção",
                    OperationTypeCode = OperationTypeCode.OP,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("4764D6A9-0999-444C-848A-C75010728F35"),
                    Code = "RF",
                    Description = "Requisição a Fornecedor",
                    OperationTypeCode = OperationTypeCode.CO,
                    AffectsStock = false,
                },
                new DocumentType
                {
                    Id = new Guid("6d064491-dd82-4862-9c67-f84323ae71ee"),
                    Code = "RM",
                    Description = "Recepção de Mercadorias",
                    OperationTypeCode = OperationTypeCode.CO,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("FDE930E4-BCF3-4FC7-A366-103DB4B4B355"),
                    Code = "SI",
                    Description = "Stock Inicial",
                    OperationTypeCode = OperationTypeCode.AS,
                    AffectsStock = true,
                },
                new DocumentType
                {
                    Id = new Guid("E2317D70-68FD-4F8C-99BC-98E16A0FBB7C"),
                    Code = "DF",
                    Description = "Devolução ao Fornecedor",
                    OperationTypeCode = OperationTypeCode.OC,
                    AffectsStock = true,
                }]);
        }
    }
}
