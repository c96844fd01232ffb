/*
 * Presents one pack spec material record to bindable UI code. Each editable property reads the
 * wrapped record and writes back through SetProperty, so the record is the only store and
 * GetPackSpecMaterial returns it with every edit applied. The owning level model is fixed at
 * construction and is used only to feed LevelNumber. Setting a value equal to the current one, by
 * the type's default equality, leaves the record untouched and raises no change events.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Enums;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a PackSpecMaterial; setters write straight into the wrapped record.
/// </summary>
public class PackSpecMaterialModel : ObservableValidator
{
    /// <summary>
    /// The wrapped record is never replaced, so edits and the object returned by
    /// GetPackSpecMaterial are always the same record.
    /// </summary>
    private readonly PackSpecMaterial _packSpecMaterial;

    /// <summary>
    /// Starts with a blank record and no level, so LevelNumber reads 0 for a model built this way.
    /// </summary>
    public PackSpecMaterialModel() : this(new PackSpecMaterial(), null) { }

    /// <summary>
    /// The material with the level (as a model) it belongs to, so the pack spec screen can group
    /// and order materials by level and act on the level of the selected row.
    /// </summary>
    public PackSpecMaterialModel(PackSpecMaterial packSpecMaterial, PackSpecLevelModel? packSpecLevel)
    {
        _packSpecMaterial = packSpecMaterial;
        PackSpecLevel = packSpecLevel;
    }

    /// <summary>
    /// This is read-only: setting PackSpecLevelId later changes only the record's id, not this
    /// reference or LevelNumber.
    /// </summary>
    public PackSpecLevelModel? PackSpecLevel { get; }

    /// <summary>
    /// Falls back to 0 when no level was given, and it raises no change notification of its own.
    /// </summary>
    public int LevelNumber => PackSpecLevel?.LevelNumber ?? 0;

    public PackSpecMaterial GetPackSpecMaterial() => _packSpecMaterial;

    public Guid? Id
    {
        get => _packSpecMaterial.Id;
        // The setters use the SetProperty overload without a validate flag, so an assignment
        // raises PropertyChanging and PropertyChanged but runs no validation.
        set => SetProperty(_packSpecMaterial.Id, value, _packSpecMaterial, (e, v) => e.Id = v);
    }

    public Guid? PackSpecLevelId
    {
        get => _packSpecMaterial.PackSpecLevelId;
        set => SetProperty(_packSpecMaterial.PackSpecLevelId, value, _packSpecMaterial, (e, v) => e.PackSpecLevelId = v);
    }

    public PackSpecMaterialType PackSpecMaterialType
    {
        get => _packSpecMaterial.PackSpecMaterialType;
        set => SetProperty(_packSpecMaterial.PackSpecMaterialType, value, _packSpecMaterial, (e, v) => e.PackSpecMaterialType = v);
    }

    public Guid? ProductId
    {
        get => _packSpecMaterial.ProductId;
        set => SetProperty(_packSpecMaterial.ProductId, value, _packSpecMaterial, (e, v) => e.ProductId = v);
    }

    public double Quantity
    {
        get => _packSpecMaterial.Quantity;
        // Quantity and QuantityPerLayer are stored independently; nothing here computes one from
        // the other.
        set => SetProperty(_packSpecMaterial.Quantity, value, _packSpecMaterial, (e, v) => e.Quantity = v);
    }

    public double QuantityPerLayer
    {
        get => _packSpecMaterial.QuantityPerLayer;
        set => SetProperty(_packSpecMaterial.QuantityPerLayer, value, _packSpecMaterial, (e, v) => e.QuantityPerLayer = v);
    }

    public Guid? UOMId
    {
        get => _packSpecMaterial.UOMId;
        set => SetProperty(_packSpecMaterial.UOMId, value, _packSpecMaterial, (e, v) => e.UOMId = v);
    }

    public Guid? SeparatorProductId
    {
        get => _packSpecMaterial.SeparatorProductId;
        set => SetProperty(_packSpecMaterial.SeparatorProductId, value, _packSpecMaterial, (e, v) => e.SeparatorProductId = v);
    }

    public double SeparatorQuantityPerLayer
    {
        get => _packSpecMaterial.SeparatorQuantityPerLayer;
        set => SetProperty(_packSpecMaterial.SeparatorQuantityPerLayer, value, _packSpecMaterial, (e, v) => e.SeparatorQuantityPerLayer = v);
    }

    public Guid? SeparatorUOMId
    {
        get => _packSpecMaterial.SeparatorUOMId;
        set => SetProperty(_packSpecMaterial.SeparatorUOMId, value, _packSpecMaterial, (e, v) => e.SeparatorUOMId = v);
    }

    /// <summary>
    /// Navigation objects are set apart from their ids: assigning Product leaves ProductId as it
    /// was, and the same holds for UOM and both separator pairs.
    /// </summary>
    public Product Product
    {
        get => _packSpecMaterial.Product;
        set => SetProperty(_packSpecMaterial.Product, value, _packSpecMaterial, (e, v) => e.Product = v);
    }

    public UOM UOM
    {
        get => _packSpecMaterial.UOM;
        set => SetProperty(_packSpecMaterial.UOM, value, _packSpecMaterial, (e, v) => e.UOM = v);
    }

    public Product SeparatorProduct
    {
        get => _packSpecMaterial.SeparatorProduct;
        set => SetProperty(_packSpecMaterial.SeparatorProduct, value, _packSpecMaterial, (e, v) => e.SeparatorProduct = v);
    }

    public UOM SeparatorUOM
    {
        get => _packSpecMaterial.SeparatorUOM;
        set => SetProperty(_packSpecMaterial.SeparatorUOM, value, _packSpecMaterial, (e, v) => e.SeparatorUOM = v);
    }
}
