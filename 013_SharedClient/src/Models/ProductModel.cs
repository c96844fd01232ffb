/*
 * Presents a product record to bindable UI code. Each record-backed property reads the wrapped
 * product and writes back through SetProperty, so GetProduct returns the same object with every
 * edit applied. CurrentStock is the one value kept only on the model. Ids, navigation objects and
 * child lists are each exposed separately, and no property keeps one in step with another.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Product; setters write straight into the wrapped record.
/// </summary>
public class ProductModel : ObservableValidator
{
    /// <summary>
    /// The wrapped record is fixed for the model's lifetime; every property except CurrentStock
    /// reads and writes it.
    /// </summary>
    private readonly Product _product;

    /// <summary>
    /// Starts from a new, empty product; the other constructor keeps the product it is given as is
    /// and does not copy it.
    /// </summary>
    public ProductModel() : this(new Product()) { }

    public ProductModel(Product product)
    {
        _product = product;
    }

    public Product GetProduct() => _product;

    /// <summary>Stock on hand, filled in by the product list from the inventory; not part of the record.</summary>
    public double CurrentStock { get; set; }

    public Guid? Id
    {
        get => _product.Id;
        // These setters use the overload without a validate flag: a changed value raises
        // PropertyChanging and PropertyChanged, an equal value does nothing, and no validation
        // runs.
        set => SetProperty(_product.Id, value, _product, (e, v) => e.Id = v);
    }

    public string Reference
    {
        get => _product.Reference;
        set => SetProperty(_product.Reference, value, _product, (e, v) => e.Reference = v);
    }

    public string Name
    {
        get => _product.Name;
        set => SetProperty(_product.Name, value, _product, (e, v) => e.Name = v);
    }

    public string GTIN
    {
        get => _product.GTIN;
        set => SetProperty(_product.GTIN, value, _product, (e, v) => e.GTIN = v);
    }

    /// <summary>
    /// Stored as given; nothing here checks the sign or range of the day count.
    /// </summary>
    public int ExpirationDays
    {
        get => _product.ExpirationDays;
        set => SetProperty(_product.ExpirationDays, value, _product, (e, v) => e.ExpirationDays = v);
    }

    /// <summary>
    /// Each id is independent of its navigation property below: setting ProductTypeId leaves
    /// ProductType as it was, and the reverse also holds.
    /// </summary>
    public Guid? ProductTypeId
    {
        get => _product.ProductTypeId;
        set => SetProperty(_product.ProductTypeId, value, _product, (e, v) => e.ProductTypeId = v);
    }

    public Guid? UOMId
    {
        get => _product.UOMId;
        set => SetProperty(_product.UOMId, value, _product, (e, v) => e.UOMId = v);
    }

    public Guid? ActivityStatusId
    {
        get => _product.ActivityStatusId;
        set => SetProperty(_product.ActivityStatusId, value, _product, (e, v) => e.ActivityStatusId = v);
    }

    public Guid? StockTrackingTypeId
    {
        get => _product.StockTrackingTypeId;
        set => SetProperty(_product.StockTrackingTypeId, value, _product, (e, v) => e.StockTrackingTypeId = v);
    }

    public Guid? CategoryId
    {
        get => _product.CategoryId;
        set => SetProperty(_product.CategoryId, value, _product, (e, v) => e.CategoryId = v);
    }

    /// <summary>
    /// Each egg id is nullable and set on its own; nothing here requires them to be set together.
    /// </summary>
    public Guid? EggGradeId
    {
        get => _product.EggGradeId;
        set => SetProperty(_product.EggGradeId, value, _product, (e, v) => e.EggGradeId = v);
    }

    public Guid? EggProductionSystemId
    {
        get => _product.EggProductionSystemId;
        set => SetProperty(_product.EggProductionSystemId, value, _product, (e, v) => e.EggProductionSystemId = v);
    }

    public Guid? EggSizeId
    {
        get => _product.EggSizeId;
        set => SetProperty(_product.EggSizeId, value, _product, (e, v) => e.EggSizeId = v);
    }

    public Guid? EggDefectId
    {
        get => _product.EggDefectId;
        set => SetProperty(_product.EggDefectId, value, _product, (e, v) => e.EggDefectId = v);
    }

    /// <summary>
    /// The navigation setters store only the object: assigning ProductType, UOM or any egg object
    /// leaves the matching id unchanged.
    /// </summary>
    public ProductType ProductType
    {
        get => _product.ProductType;
        set => SetProperty(_product.ProductType, value, _product, (e, v) => e.ProductType = v);
    }

    public UOM UOM
    {
        get => _product.UOM;
        set => SetProperty(_product.UOM, value, _product, (e, v) => e.UOM = v);
    }

    public ActivityStatus ActivityStatus
    {
        get => _product.ActivityStatus;
        set => SetProperty(_product.ActivityStatus, value, _product, (e, v) => e.ActivityStatus = v);
    }

    public StockTrackingType StockTrackingType
    {
        get => _product.StockTrackingType;
        set => SetProperty(_product.StockTrackingType, value, _product, (e, v) => e.StockTrackingType = v);
    }

    public ProductCategory Category
    {
        get => _product.Category;
        set => SetProperty(_product.Category, value, _product, (e, v) => e.Category = v);
    }

    public EggGrade EggGrade
    {
        get => _product.EggGrade;
        set => SetProperty(_product.EggGrade, value, _product, (e, v) => e.EggGrade = v);
    }

    public EggProductionSystem EggProductionSystem
    {
        get => _product.EggProductionSystem;
        set => SetProperty(_product.EggProductionSystem, value, _product, (e, v) => e.EggProductionSystem = v);
    }

    public EggSize EggSize
    {
        get => _product.EggSize;
        set => SetProperty(_product.EggSize, value, _product, (e, v) => e.EggSize = v);
    }

    public EggDefect EggDefect
    {
        get => _product.EggDefect;
        set => SetProperty(_product.EggDefect, value, _product, (e, v) => e.EggDefect = v);
    }

    /// <summary>
    /// Child lists compare by reference, so changes made inside the current list raise no event.
    /// Only assigning a different list instance raises one, and the record then holds that very
    /// list.
    /// </summary>
    public List<BOM> BOMs
    {
        get => _product.BOMs;
        set => SetProperty(_product.BOMs, value, _product, (e, v) => e.BOMs = v);
    }

    public List<ProductSupplier> ProductSuppliers
    {
        get => _product.ProductSuppliers;
        set => SetProperty(_product.ProductSuppliers, value, _product, (e, v) => e.ProductSuppliers = v);
    }

    public List<ProductEggSizeMapping> ProductEggSizeMappings
    {
        get => _product.ProductEggSizeMappings;
        set => SetProperty(_product.ProductEggSizeMappings, value, _product, (e, v) => e.ProductEggSizeMappings = v);
    }

    public List<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMappings
    {
        get => _product.ProductHandlingUnitTypeMappings;
        set => SetProperty(_product.ProductHandlingUnitTypeMappings, value, _product, (e, v) => e.ProductHandlingUnitTypeMappings = v);
    }

    public List<PackSpecProduct> PackSpecProducts
    {
        get => _product.PackSpecProducts;
        set => SetProperty(_product.PackSpecProducts, value, _product, (e, v) => e.PackSpecProducts = v);
    }

    /// <summary>
    /// Like the other lists, this is the record's own list: its items are not wrapped in child
    /// models here, unlike the lines in ProductPackagingModel.
    /// </summary>
    public List<ProductPackaging> ProductPackagings
    {
        get => _product.ProductPackagings;
        set => SetProperty(_product.ProductPackagings, value, _product, (e, v) => e.ProductPackagings = v);
    }

    public List<EggGraderProductMapping> EggGraderProductMappings
    {
        get => _product.EggGraderProductMappings;
        set => SetProperty(_product.EggGraderProductMappings, value, _product, (e, v) => e.EggGraderProductMappings = v);
    }
}
