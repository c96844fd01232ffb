/*
 * Maps a product sheet to Product entities for import and to rows for export. The constructor
 * builds the columns, and the setters for type, unit and active status look up the cell text and
 * turn it into foreign-key ids. GetAll feeds export with the related rows loaded. On import, Find
 * never matches a row, so Save fills in a stock-tracking type for each new product and hands the
 * list to the product service.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Shared.ImportExport.Configurations
{
    public class ProductConfiguration : MappingConfiguration<Product>
    {
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly IUOMService _uomService;
        private readonly IStockTrackingTypeService _stockTrackingTypeService;

        public override string SheetLabel { get; } = "Produtos";

        public ProductConfiguration(IProductService productService, IProductTypeService productTypeService, IUOMService uomService, IStockTrackingTypeService stockTrackingTypeService)
        {
            _productService = productService;
            _productTypeService = productTypeService;
            _uomService = uomService;
            _stockTrackingTypeService = stockTrackingTypeService;

            Mappings =
            [
                new MappingItem<Product>
                {
                    ColumnHeader = "Referencia",
                    ExportSelector = c => c.Reference,
                    IsRequired = true,
                },
                new MappingItem<Product>
                {
                    ColumnHeader = "Nome",
                    ExportSelector = c => c.Name,
                    IsRequired = true,
                },
                new MappingItem<Product>
                {
                    ColumnHeader = "Tipo",
                    ExportSelector = c => c.ProductType.Name,
                    IsRequired = true,
                    // The type is named by the sheet and linked by its Id.
                    PropertySetter = async (product, name) =>
                    {
                        // Loads every product type on each call and matches the trimmed cell
                        // without regard to case, so " Box " finds a type named box. No match
                        // throws with the cell as written.
                        var productType = (await _productTypeService.GetAllAsync()).FirstOrDefault(t => t.Name.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase))
                            ?? throw new Exception($"Tipo de produto não encontrado: {name}");
                        product.ProductTypeId = productType.Id;
                    },
                },
                new MappingItem<Product>
                {
                    ColumnHeader = "Unidade",
                    ExportSelector = c => c.UOM.Name,
                    IsRequired = true,
                    PropertySetter = async (product, name) =>
                    {
                        // Uses the same lookup as the type column, run against units of measure;
                        // for example, " KG " matches a unit named kg.
                        var uom = (await _uomService.GetAllAsync()).FirstOrDefault(u => u.Name.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase))
                            ?? throw new Exception($"Unidade não encontrada: {name}");
                        product.UOMId = uom.Id;
                    },
                },
                new MappingItem<Product>
                {
                    ColumnHeader = "GTIN",
                    ExportSelector = c => c.GTIN,
                },
                new MappingItem<Product>
                {
                    ColumnHeader = "Ativo",
                    ExportSelector = c => c.ActivityStatus.Code == ActivityStatus.ActiveCode,
                    // Read as a bool column is read (blank is false) and linked to the seeded status.
                    PropertySetter = (product, value) =>
                    {
                        // bool.Parse accepts only true or false, in any case, so a cell such as 1
                        // or yes throws a FormatException. True gives ActiveId; false or blank
                        // gives InactiveId.
                        product.ActivityStatusId = !string.IsNullOrWhiteSpace(value) && bool.Parse(value.Trim()) ? ActivityStatus.ActiveId : ActivityStatus.InactiveId;
                        return Task.CompletedTask;
                    },
                },
            ];
        }

        public override async Task<List<Product>> GetAll()
        {
            // The includes load the type, unit and status that the export selectors read through.
            // The cast gives the null filter argument a type for overload binding.
            return await _productService.GetAllAsync(
                (ProductFilter?)null,
                includes: ["ProductType", "UOM", "ActivityStatus"]);
        }

        public override async Task<Product?> Find(IDictionary<string, string?> rowData)
        {
            // Awaits an already-completed task so the method stays async while it returns null for
            // every row.
            await Task.CompletedTask;

            return null;
        }

        public override async Task<(int added, int edited)> Save(List<Product> items)
        {
            // Every row is new (see Find); like a new product on the product screen, which selects
            // no stock control, it gets the "none" type.
            var none = (await _stockTrackingTypeService.GetAllAsync()).First(t => t.Code == "none");
            // ??= keeps a tracking type that is already set and fills only nulls. First throws if
            // no type has the code none.
            items.ForEach(p => p.StockTrackingTypeId ??= none.Id);
            return await _productService.SaveManyAsync(items);
        }
    }
}
