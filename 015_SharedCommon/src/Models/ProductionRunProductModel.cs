/*
 * Wraps a ProductionRunProduct entity so it can be bound and edited through property-change
 * notifications. Each settable property writes straight into the wrapped entity through
 * SetProperty, which raises change events only when the value actually differs. Comma-separated
 * zone and lane strings are split into observable collections, and every later change to those
 * collections writes back a sorted, de-duplicated string. The navigation setters also keep the
 * matching id in step, and StateSortOrder turns the state code into a rank.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
namespace Shared.Common.Models;

public class ProductionRunProductModel : ObservableValidator
{
    private readonly ProductionRunProduct _productionRunProduct;
    /// <summary>
    /// Relies on whatever defaults the new entity gives ZonesStr and LanesStr.
    /// </summary>
    public ProductionRunProductModel() : this(new ProductionRunProduct())
    {
    }

  
    public ObservableCollection<string> Zones { get; } = [];
    
    public ObservableCollection<string> Lanes { get; } = [];

    /// <summary>
    /// Expects ZonesStr and LanesStr to be non-null, because Split is called on them directly.
    /// </summary>
    public ProductionRunProductModel(ProductionRunProduct productionRunProduct)
    {
        _productionRunProduct = productionRunProduct;
        // For example, "B,A,,B" yields A then B: empty entries are dropped, duplicates removed and
        // the rest sorted. The entity's string itself keeps "B,A,,B" until the collection is first
        // changed.
        var zones= _productionRunProduct.ZonesStr.Split(',', StringSplitOptions.RemoveEmptyEntries).Distinct().OrderBy(z=>z).ToList();
        Zones.Clear();
        foreach (var z in zones)
        {
            Zones.Add(z);
        }
        
        // The handler is attached only after the initial fill, so loading the collection does not
        // rewrite ZonesStr.
        Zones.CollectionChanged += Zones_CollectionChanged;
        var lanes= _productionRunProduct.LanesStr.Split(',', StringSplitOptions.RemoveEmptyEntries).Distinct().OrderBy(z=>z).ToList();
        Lanes.Clear();
        foreach (var l in lanes)
        {
            Lanes.Add(l);
        }
        
        Lanes.CollectionChanged +=Lanes_CollectionChanged;      
    }
    /// <summary>
    /// Runs on every add, remove, replace or clear. The collection itself may hold duplicates, but
    /// the string never does. With Zones holding A and B, adding A again still gives "A,B", so
    /// SetProperty sees no change and raises nothing.
    /// </summary>
    private void Zones_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var zones = Zones.Distinct().OrderBy(z=>z).ToList();
        ZonesStr = string.Join(',',zones);

    }
    
    private void Lanes_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var lanes = Lanes.Distinct().OrderBy(z=>z).ToList();
        LanesStr = string.Join(',',lanes);

    }

    /// <summary>
    /// Returns the same wrapped instance, so every edit made through this model is already present
    /// on it.
    /// </summary>
    public ProductionRunProduct GetProductionRunProduct()
    {
        return _productionRunProduct;
    }
    


    /// <summary>
    /// The id properties are read-only here. ProductionOrderDocumentId, ProductId, BOMId and
    /// ProductPackagingId change only through their navigation setters below.
    /// </summary>
    public Guid? Id => _productionRunProduct.Id;
    
    public int TelvorixId
    {
        get => _productionRunProduct.TelvorixId;
        set => SetProperty(_productionRunProduct.TelvorixId, value, _productionRunProduct, (u, n) => u.TelvorixId = n);
    }
    
    public DateTime? StartDate
    {
        get => _productionRunProduct.StartDate;
        set => SetProperty(_productionRunProduct.StartDate, value, _productionRunProduct, (u, n) => u.StartDate = n);
    }

    public Guid? ProductionOrderDocumentId => _productionRunProduct.ProductionOrderDocumentId;

    public Guid? ProductId => _productionRunProduct.ProductId;
    public Guid? BOMId => _productionRunProduct.BOMId;

    public Guid? ProductPackagingId => _productionRunProduct.ProductPackagingId;

    
    public double PlannedQuantity
    {
        get => _productionRunProduct.PlannedQuantity;
        set => SetProperty(_productionRunProduct.PlannedQuantity, value, _productionRunProduct, (u, n) => u.PlannedQuantity = n);
    }
    
    public double Quantity
    {
        get => _productionRunProduct.Quantity;
        set => SetProperty(_productionRunProduct.Quantity, value, _productionRunProduct, (u, n) => u.Quantity = n);
    }

    public DateTime? BestBeforeDate
    {
        get => _productionRunProduct.BestBeforeDate;
        set => SetProperty(_productionRunProduct.BestBeforeDate, value, _productionRunProduct, (u, n) => u.BestBeforeDate = n);
    }
    

    public string LanesStr
    {
        get => _productionRunProduct.LanesStr;
        // The setter is private so the string can be changed only through the Lanes collection
        // handler.
        private set => SetProperty(_productionRunProduct.LanesStr, value, _productionRunProduct, (u, n) => u.LanesStr = n);
    }

    public string ZonesStr
    {
        get => _productionRunProduct.ZonesStr;
        private set => SetProperty(_productionRunProduct.ZonesStr, value, _productionRunProduct, (u, n) => u.ZonesStr = n);
    }
    
    public Guid? ProductionStateId
    {
        get => _productionRunProduct.ProductionStateId;
        set => SetProperty(_productionRunProduct.ProductionStateId, value, _productionRunProduct, (u, n) => u.ProductionStateId = n);
    }

    public Document? ProductionOrderDocument    
    {
        get => _productionRunProduct.ProductionOrderDocument;
        set
        {
            // The navigation object and its id are written as a pair, so a null document also
            // clears the id. The id change is reported under the navigation property's name.
            SetProperty(_productionRunProduct.ProductionOrderDocument, value, _productionRunProduct,
                (u, n) => u.ProductionOrderDocument = n);
            SetProperty(_productionRunProduct.ProductionOrderDocumentId, value?.Id, _productionRunProduct,
                (u, n) => u.ProductionOrderDocumentId = n, nameof(ProductionOrderDocument));
        }
    }

    public Product? Product
    {
        get => _productionRunProduct.Product;
        set
        {
            SetProperty(_productionRunProduct.Product, value, _productionRunProduct,
                (u, n) => u.Product = n);
            SetProperty(_productionRunProduct.ProductId, value?.Id, _productionRunProduct,
                (u, n) => u.ProductId = n, nameof(Product));
        }
    }
    
    public BOM? BOM    
    {
        get => _productionRunProduct.BOM;
        set
        {
            SetProperty(_productionRunProduct.BOM, value, _productionRunProduct,
                (u, n) => u.BOM = n);
            SetProperty(_productionRunProduct.BOMId, value?.Id, _productionRunProduct,
                (u, n) => u.BOMId = n, nameof(BOM));
        }
    }
    
    public ProductPackaging? ProductPackaging    
    {
        get => _productionRunProduct.ProductPackaging;
        set
        {
            SetProperty(_productionRunProduct.ProductPackaging, value, _productionRunProduct,
                (u, n) => u.ProductPackaging = n);
            SetProperty(_productionRunProduct.ProductPackagingId, value?.Id, _productionRunProduct,
                (u, n) => u.ProductPackagingId = n, nameof(ProductPackaging));
        }
    }
    
    public ProductionState? ProductionState
    {
        get => _productionRunProduct.ProductionState;
        set
        {
            SetProperty(_productionRunProduct.ProductionState, value, _productionRunProduct,
                (u, n) => u.ProductionState = n);
           SetProperty(_productionRunProduct.ProductionStateId, value?.Id, _productionRunProduct,
                (u, n) => u.ProductionStateId = n, nameof(ProductionState)); 
        }
    }

    /// <summary>
    /// Ranks a state by how far along it is, from draft (1) to finished (6), with stopped (5)
    /// ranked above inProgress (4). A missing state, a null code or any code not listed here
    /// returns 0. The match is exact and case-sensitive, so "Finished" also ranks 0.
    /// </summary>
    public int StateSortOrder
    {
        get
        {
            switch (ProductionState?.Code)
            {
                case "finished":
                    return 6;
                case "stopped":
                    return 5;
                   
                case "inProgress":
                    return 4;
                case "pending":
                    return 3;
                    
                case "ready":
                    return 2;
                    
                    case "draft":
                        return 1;
                default:                   
                    return 0;
                   
            }
              
        }
        
    }

}
