using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Shared.ImportExport.Configurations
{
    /// <summary>
    /// Maps products to the "Produtos" sheet. Reference, name, type and unit must be present on
    /// import.
    /// </summary>
    public class ProductConfiguration : MappingConfiguration<Product>
    {
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly IUOMService _uomService;

        public override string SheetLabel { get; } = "Produtos";

        public ProductConfiguration(IProductService productService, IProductTypeService productTypeService, IUOMService uomService)
        {
            _productService = productService;
            _productTypeService = productTypeService;
            _uomService = uomService;

            // Column order here is the sheet's column order; headers are the keys matched against
            // imported row data.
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
                },
            ];
        }

        public override async Task<List<Product>> GetAll()
        {
            // Loads the type, unit and status navigations because the export selectors read their
            // Name and Code; without them those columns would hit null references.
            return await _productService.GetAllAsync(
                (ProductFilter?)null,
                includes: ["ProductType", "UOM", "ActivityStatus"]);
        }

        /// <summary>
        /// Always resolves to no match, so every imported product row is taken as new rather than
        /// matched to an existing record.
        /// </summary>
        public override async Task<Product?> Find(IDictionary<string, string?> rowData)
        {
            await Task.CompletedTask;

            return null;
        }

        public override async Task<(int added, int edited)> Save(List<Product> items)
        {
            return await _productService.SaveManyAsync(items);
        }
    }
}
