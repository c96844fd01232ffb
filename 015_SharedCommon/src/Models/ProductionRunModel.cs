/*
 * Wraps a production run entity in an observable, validating model for binding, reading and
 * writing each value straight through to the entity rather than keeping copies. Its product and
 * supply children are wrapped in their own models inside observable collections; adds and removes
 * there are mirrored into the entity's lists, and both collection changes and child property
 * changes are re-raised through this model's own events. Setting a related object also updates the
 * matching Id on the entity. GetLaneOutputs turns each product's numeric lane entries into label
 * data sorted by lane.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Common.Dtos;
using Shared.Data.Entities;

namespace Shared.Common.Models;

public class ProductionRunModel : ObservableValidator
{
    /// <summary>
    /// The wrapped entity. Every property below reads or writes it directly, so edits made through
    /// the model land in it at once.
    /// </summary>
    private readonly ProductionRun _productionRun;

    /// <summary>
    /// These four events re-raise the child collections' CollectionChanged and the child models'
    /// PropertyChanged with the original sender and args, so a listener subscribes here instead of
    /// to each child.
    /// </summary>
    public event System.Collections.Specialized.NotifyCollectionChangedEventHandler ProductionRunProductsCollectionChanged;
    public event System.Collections.Specialized.NotifyCollectionChangedEventHandler ProductionRunSuppliesCollectionChanged;
    public event System.ComponentModel.PropertyChangedEventHandler ProductionRunProductPropertyChanged;
    public event System.ComponentModel.PropertyChangedEventHandler ProductionRunSupplyPropertyChanged;

    /// <summary>
    /// Chains to a fresh entity whose child lists may be null; the constructor treats null as empty
    /// and the change handlers create the lists on first change.
    /// </summary>
    public ProductionRunModel() : this(new ProductionRun()) { }

    public ObservableCollection<ProductionRunProductModel> ProductionRunProducts { get; } = new();
    public ObservableCollection<ProductionRunSupplyModel> ProductionRunSupplies { get; } = new();

    public ProductionRunModel(ProductionRun productionRun)
    {
        _productionRun = productionRun;
        ProductionRunProducts.Clear();
        // A null child list on the entity is treated as empty, so the model collection simply
        // stays empty.
        foreach (var prp in _productionRun.ProductionRunProducts ?? new List<ProductionRunProduct>())
        {
            var prpModel = new ProductionRunProductModel(prp);
            ProductionRunProducts.Add(prpModel);
            // The handler at 33 is not yet attached, so these initial items are subscribed here;
            // it would not run for them.
            prpModel.PropertyChanged += ProductionRunProductModel_PropertyChanged;
        }
        // Attached only after the fill loop: attached earlier, each Add above would append the
        // same entity to the entity's list a second time.
        ProductionRunProducts.CollectionChanged += ProductionRunProducts_CollectionChanged;

        ProductionRunSupplies.Clear();
        foreach (var prs in _productionRun.ProductionRunSupplies ?? new List<ProductionRunSupply>())
        {
            var prsModel = new ProductionRunSupplyModel(prs);
            ProductionRunSupplies.Add(prsModel);
            prsModel.PropertyChanged += ProductionRunSupplyModel_PropertyChanged;
        }
        ProductionRunSupplies.CollectionChanged += ProductionRunSupplies_CollectionChanged;
    }

    private void ProductionRunProductModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        ProductionRunProductPropertyChanged?.Invoke(sender, e);
    }

    private void ProductionRunSupplyModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        ProductionRunSupplyPropertyChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// Adds the entities of new items to the entity's list and subscribes to them; removes the
    /// entities of old items and unsubscribes. A Replace carries both lists and runs both branches.
    /// A Reset, as raised by Clear, carries neither list, so nothing is mirrored for it.
    /// </summary>
    private void ProductionRunProducts_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // The list may still be null when the entity came from the parameterless constructor, so
        // it is created before the first Add.
        if (_productionRun.ProductionRunProducts == null)
        {
            _productionRun.ProductionRunProducts = new List<ProductionRunProduct>();
        }
        if (e.NewItems != null)
        {
            foreach (ProductionRunProductModel prod in e.NewItems)
            {
                _productionRun.ProductionRunProducts.Add(prod.GetProductionRunProduct());
                prod.PropertyChanged += ProductionRunProductModel_PropertyChanged;
            }
        }
        if (e.OldItems != null)
        {
            foreach (ProductionRunProductModel prod in e.OldItems)
            {
                _productionRun.ProductionRunProducts.Remove(prod.GetProductionRunProduct());
                prod.PropertyChanged -= ProductionRunProductModel_PropertyChanged;
            }
        }

        // Invoke the event
        ProductionRunProductsCollectionChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// Same mirroring as the product handler, applied to the supply models and the entity's supply
    /// list.
    /// </summary>
    private void ProductionRunSupplies_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_productionRun.ProductionRunSupplies == null)
        {
            _productionRun.ProductionRunSupplies = new List<ProductionRunSupply>();
        }
        if (e.NewItems != null)
        {
            foreach (ProductionRunSupplyModel prod in e.NewItems)
            {
                _productionRun.ProductionRunSupplies.Add(prod.GetProductionRunSupply());
                prod.PropertyChanged += ProductionRunSupplyModel_PropertyChanged;
            }
        }
        if (e.OldItems != null)
        {
            foreach (ProductionRunSupplyModel prod in e.OldItems)
            {
                _productionRun.ProductionRunSupplies.Remove(prod.GetProductionRunSupply());
                prod.PropertyChanged -= ProductionRunSupplyModel_PropertyChanged;
            }
        }

        // Invoke the event
        ProductionRunSuppliesCollectionChanged?.Invoke(sender, e);
    }
    public delegate bool ChangingEggProductionSystemCallback(EggProductionSystem oldValue, EggProductionSystem newValue);

    /// <summary>
    /// Returns the wrapped instance itself, so it already holds every change made through this
    /// model.
    /// </summary>
    public ProductionRun GetProductionRun()
    {
        return this._productionRun;
    }

    public Guid? Id
    {
        get { return _productionRun.Id; }
    }

    public DateTime Date
    {
        get { return _productionRun.Date; }
        // The model overload of SetProperty compares old and new values, writes through the lambda
        // only when they differ and then raises PropertyChanged named after this property.
        set { SetProperty(_productionRun.Date, value, _productionRun, (u, n) => u.Date = n); }
    }

    public DateTime StartDateTime
    {
        get { return _productionRun.StartDateTime; }
        set { SetProperty(_productionRun.StartDateTime, value, _productionRun, (u, n) => u.StartDateTime = n); }
    }

    public DateTime EndDateTime
    {
        get { return _productionRun.EndDateTime; }
        set { SetProperty(_productionRun.EndDateTime, value, _productionRun, (u, n) => u.EndDateTime = n); }
    }

    /// <summary>
    /// The Id properties have no setters; each changes only through its related object's setter
    /// below.
    /// </summary>
    public Guid? EggGraderId
    {
        get { return _productionRun.EggGraderId; }
    }

    public Guid? PackingCenterLocationId
    {
        get { return _productionRun.PackingCenterLocationId; }
    }

    public DateTime? LayDate
    {
        get { return _productionRun.LayDate; }
        set { SetProperty(_productionRun.LayDate, value, _productionRun, (u, n) => u.LayDate = n); }
    }

    public Guid? EggProductionSystemId
    {
        get { return _productionRun.EggProductionSystemId; }
    }

    public Guid? OriginLocationId
    {
        get { return _productionRun.OriginLocationId; }
    }

    public Guid? DestinationLocationId
    {
        get { return _productionRun.DestinationLocationId; }
    }

    public Guid? LotId
    {
        get { return _productionRun.LotId; }
    }

    public Guid? ProductionRunStatusId
    {
        get { return _productionRun.ProductionRunStatusId; }
    }
    public string LotCode
    {
        get { return _productionRun.LotCode; }
        set { SetProperty(_productionRun.LotCode, value, _productionRun, (u, n) => u.LotCode = n); }
    }

    public EggGrader EggGrader
    {
        get { return _productionRun.EggGrader; }
        // Two steps: the object is stored, then its Id is copied into EggGraderId (null when the
        // object is cleared). The second call passes "EggGrader" as the name, so its notification
        // is raised for EggGrader, not EggGraderId.
        set { SetProperty(_productionRun.EggGrader, value, _productionRun, (u, n) => u.EggGrader = n); SetProperty(_productionRun.EggGraderId, value?.Id, _productionRun, (u, n) => u.EggGraderId = n, "EggGrader"); }
    }

    public Location PackingCenterLocation
    {
        get { return _productionRun.PackingCenterLocation; }
        set { SetProperty(_productionRun.PackingCenterLocation, value, _productionRun, (u, n) => u.PackingCenterLocation = n); SetProperty(_productionRun.PackingCenterLocationId, value?.Id, _productionRun, (u, n) => u.PackingCenterLocationId = n, "PackingCenterLocation"); }
    }

    public EggProductionSystem EggProductionSystem
    {
        get { return _productionRun.EggProductionSystem; }
        set { SetProperty(_productionRun.EggProductionSystem, value, _productionRun, (u, n) => u.EggProductionSystem = n); SetProperty(_productionRun.EggProductionSystemId, value?.Id, _productionRun, (u, n) => u.EggProductionSystemId = n, "EggProductionSystem"); }
    }

    public Location OriginLocation
    {
        get { return _productionRun.OriginLocation; }
        set { SetProperty(_productionRun.OriginLocation, value, _productionRun, (u, n) => u.OriginLocation = n); SetProperty(_productionRun.OriginLocationId, value?.Id, _productionRun, (u, n) => u.OriginLocationId = n, "OriginLocation"); }
    }

    public Location DestinationLocation
    {
        get { return _productionRun.DestinationLocation; }
        set { SetProperty(_productionRun.DestinationLocation, value, _productionRun, (u, n) => u.DestinationLocation = n); SetProperty(_productionRun.DestinationLocationId, value?.Id, _productionRun, (u, n) => u.DestinationLocationId = n, "DestinationLocation"); }
    }

    public Lot Lot
    {
        get { return _productionRun.Lot; }
        set { SetProperty(_productionRun.Lot, value, _productionRun, (u, n) => u.Lot = n); SetProperty(_productionRun.LotId, value?.Id, _productionRun, (u, n) => u.LotId = n, "Lot"); }
    }

    /// <summary>
    /// Same two-step pattern as EggGrader; the status Id follows the status object and is announced
    /// under ProductionRunStatus.
    /// </summary>
    public ProductionRunStatus ProductionRunStatus
    {
        get { return _productionRun.ProductionRunStatus; }
        set { SetProperty(_productionRun.ProductionRunStatus, value, _productionRun, (u, n) => u.ProductionRunStatus = n); SetProperty(_productionRun.ProductionRunStatusId, value?.Id, _productionRun, (u, n) => u.ProductionRunStatusId = n, "ProductionRunStatus"); }
    }

    // When generating labels, we need to extract pack-outs to map to lanes
    // NOTE: We may have more productionrunStates than lanes on the grading machine
    public List<LaneOutputDto> GetLaneOutputs()
    {
        // Produces one output per numeric lane entry of each product, so a product listed on three
        // lanes yields three outputs.
        var outputs = new List<LaneOutputDto>();
        foreach (var prod in ProductionRunProducts)
        {
            foreach (var laneString in prod.Lanes)
            {
                // Lane entries that do not parse as an integer are skipped without error.
                if (int.TryParse(laneString, out int lane))
                {
                    // produce a new output
                    double Quantity = prod.BOM.FreshEggQuantity;
                    if (prod.ProductPackaging != null)
                    {
                        // With a fresh egg quantity of 6 and a packaging quantity of 10, the
                        // output quantity is 60; without packaging it stays 6.
                        Quantity = Quantity * prod.ProductPackaging.Quantity;
                    }
                    // PackingCenterLocation, prod.BOM, prod.Product and its EggGrade are
                    // dereferenced with no null checks, so they must be set before this is called.
                    outputs.Add(new LaneOutputDto
                    {
                        Lane = lane,
                        PackingCenterCode = this.PackingCenterLocation.PackingCentreCode,
                        PackingCenterName = this.PackingCenterLocation.Name,
                        ProductName = prod.Product.Name,
                        Quantity = Quantity,
                        EggGrade = prod.Product.EggGrade.Name,
                        EggSize = GetEggSize(prod.Product),
                        EggSizeDescription = GetEggSizeDescription(prod.Product),
                        LotCode = this.LotCode,
                        PackingDate = DateTime.Today,
                        BestBeforeDate = prod.BestBeforeDate ?? DateTime.Today.AddDays(prod.Product.ExpirationDays),
                        GTIN = prod.ProductPackaging == null ? prod.Product.GTIN : prod.ProductPackaging.GTIN
                    });
                }
            }
        }
        // OrderBy is stable, so outputs that share a lane keep the order of the products that made
        // them.
        return outputs.OrderBy(x => x.Lane).ToList();
    }

    private string GetEggSize(Product product)
    {
        // Takes the sizes in mapping order; with no mappings the join gives an empty string.
        var eggSizes = product.ProductEggSizeMappings.Select(x => x.EggSize).ToList();
        // Size codes are joined with "/", so a product mapped to M and L gives "M/L".
        return string.Join("/", eggSizes.Select(x => x.Code)); // return ALL eggsizes (eg "M/L")
    }

    private string GetEggSizeDescription(Product product)
    {
        var eggSizes = product.ProductEggSizeMappings.Select(x => x.EggSize).ToList();
        // With exactly one size, its Name is used as is rather than a weight range.
        if (eggSizes.Count == 1) return eggSizes.First().Name;
        if (eggSizes.Count == 0) return string.Empty;
        // A product with no size mappings gives an empty string. With sizes M (53 to 63g) and
        // L (63 to 73g), the result reads ">= 53g e <
        // 73g".
        var minEggWeight = eggSizes.Min(x => x.MinWeight);
        // The range runs from the lowest minimum to the highest maximum over all sizes, so sizes S
        // and L together also span the weights between them.
        var maxEggWeight = eggSizes.Max(x => x.MaxWeight);
        return $">= {minEggWeight}g e < {maxEggWeight}g";
    }
}
