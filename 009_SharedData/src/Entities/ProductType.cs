/*
 * A product type: code, name and whether it counts as a component. A Guid cannot be const in C#,
 * so the six key fields are static readonly, built once when the type is first used. Comparing a
 * ProductTypeId with them needs no lookup by Code.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// The Id constants are the keys the seeds give these rows.
    /// </summary>
    public class ProductType : BaseDBEntity
    {
        public static readonly Guid RawEggId = new Guid("8af6e5e7-4258-42f0-9c67-4482518079d1");
        public static readonly Guid GradedEggId = new Guid("aba35fb1-59a2-4313-8dce-0f3ed0b900a3");
        public static readonly Guid PackagedEggId = new Guid("2e18a284-7d78-412f-b5a1-35433b4101a3");
        public static readonly Guid PackingMaterialId = new Guid("3f2bc49f-006e-4e8e-a2f7-a600417f2c07");
        public static readonly Guid ByproductId = new Guid("14c9f1ca-dc03-4d5d-8a7c-1acc48952cca");
        public static readonly Guid ConsumableId = new Guid("168d0edb-1e4d-47c1-b6cb-9cc76838eec3");
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool IsComponent { get; set; }
    }
}
