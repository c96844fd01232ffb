/*
 * A stock item identified by reference, name and GTIN. Each of the nine nullable Id keys holds the
 * key of the navigation property with the same name less Id, with CategoryId pairing with
 * Category. Four of those pairs, grade, production system, size and defect, classify the egg
 * itself. The lists, which have no initializer and stay null until assigned, hold the product's
 * bills of materials, suppliers, egg sizes, handling unit quantities, pack specs, packagings and
 * grader mappings.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data.Entities
{
    /// <summary>
    /// A stock item (table "Products"). Type, unit, activity status and stock tracking type are required.
    /// </summary>
    public class Product : BaseDBEntity
    {
        public string Reference { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string GTIN { get; set; } = string.Empty;
        /// <summary>
        /// Shelf life in days: LotHelperService.CreateHatcheryLot sets a lot's best before to its
        /// lay date plus this, so 28 gives best before 28 days after laying and 0 gives the lay
        /// date itself.
        /// </summary>
        public int ExpirationDays { get; set; }
        public Guid? ProductTypeId { get; set; }
        public Guid? UOMId { get; set; }
        public Guid? ActivityStatusId { get; set; }
        public Guid? StockTrackingTypeId { get; set; }
        public Guid? CategoryId { get; set; }
        public Guid? EggGradeId { get; set; }
        public Guid? EggProductionSystemId { get; set; }
        public Guid? EggSizeId { get; set; }
        public Guid? EggDefectId { get; set; }
        public ProductType ProductType { get; set; }
        public UOM UOM { get; set; }
        public ActivityStatus ActivityStatus { get; set; }
        public StockTrackingType StockTrackingType { get; set; }
        public ProductCategory Category { get; set; }
        public EggGrade EggGrade { get; set; }
        public EggProductionSystem EggProductionSystem { get; set; }
        public EggSize EggSize { get; set; }
        public EggDefect EggDefect { get; set; }
        public List<BOM> BOMs { get; set; }
        public List<ProductSupplier> ProductSuppliers { get; set; }
        public List<ProductEggSizeMapping> ProductEggSizeMappings { get; set; }
        public List<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMappings { get; set; }
        public List<PackSpecProduct> PackSpecProducts { get; set; }
        public List<ProductPackaging> ProductPackagings { get; set; }
        public List<EggGraderProductMapping> EggGraderProductMappings { get; set; }
    }
}
