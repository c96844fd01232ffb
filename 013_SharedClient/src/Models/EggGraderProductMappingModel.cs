/*
 * Wraps an EggGraderProductMapping entity. EggGraderModel builds one of these per mapping and,
 * when its collection changes, unwraps it again with GetEggGraderProductMapping, so that method
 * must return the same instance. The Id properties are read-only and change only through the
 * paired navigation setters.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System.Collections.ObjectModel;

namespace Shared.Client.Models;

public class EggGraderProductMappingModel : ObservableValidator
{
    private readonly EggGraderProductMapping _eggGraderProductMapping;

    public EggGraderProductMappingModel() : this(new EggGraderProductMapping()) { }

    public ObservableCollection<EggGraderLayingHouse> LayingHouses { get; } = new();

    public ObservableCollection<EggGraderProduct> EggGraderProducts { get; } = new();

    public ObservableCollection<EggGraderProductMapping> EggGraderProductMappings { get; } = new();

    /// <summary>
    /// Only stores the entity. The three observable collections start empty and are not filled from
    /// it here.
    /// </summary>
    public EggGraderProductMappingModel(EggGraderProductMapping eggGraderProductMapping)
    {
        _eggGraderProductMapping = eggGraderProductMapping;
    }

    public EggGraderProductMapping GetEggGraderProductMapping() => _eggGraderProductMapping;

    public Guid? Id => _eggGraderProductMapping.Id;

    public Guid? EggGraderId => _eggGraderProductMapping.EggGraderId;

    public Guid? EggGraderProductId => _eggGraderProductMapping.EggGraderProductId;

    public Guid? ProductId => _eggGraderProductMapping.ProductId;

    public EggGraderProduct? EggGraderProduct
    {
        get => _eggGraderProductMapping.EggGraderProduct;
        set
        {
            SetProperty(_eggGraderProductMapping.EggGraderProduct, value, _eggGraderProductMapping, (u, n) => u.EggGraderProduct = n);
            // Sets EggGraderProductId from the chosen product, or to null when the product is
            // cleared, and announces the change under the EggGraderProduct name.
            SetProperty(_eggGraderProductMapping.EggGraderProductId, value?.Id, _eggGraderProductMapping, (u, n) => u.EggGraderProductId = n, nameof(EggGraderProduct));
        }
    }

    public Product? Product
    {
        get => _eggGraderProductMapping.Product;
        set
        {
            SetProperty(_eggGraderProductMapping.Product, value, _eggGraderProductMapping, (u, n) => u.Product = n);
            // The same pairing is applied to Product and ProductId.
            SetProperty(_eggGraderProductMapping.ProductId, value?.Id, _eggGraderProductMapping, (u, n) => u.ProductId = n, nameof(Product));
        }
    }
}
