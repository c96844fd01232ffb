/*
 * Backs a dialog for editing one packing material entry of a pack spec level, with a main product
 * and a separator product, each with its own unit of measure. The constructor resolves services
 * and starts loading without awaiting it. Loading fetches product types and units concurrently,
 * then builds a fresh model or wraps the given entity. The search commands open a product picker
 * filtered to the packing-material product type and fill in product and unit. Save and Cancel end
 * the dialog through RequestClose, and the listener reports whether the user confirmed and, on
 * save, the built entity.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// ViewModel for PackSpecMaterialDetailView
/// Handles the packing materials of a PackSpec level
/// </summary>
public partial class PackSpecMaterialDetailVM : ObservableObject
{
    private readonly IUOMService _uomService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IProductTypeService _productTypeService;
    /// <summary>
    /// Filled by RefreshProductTypes and read only by ShowProductSearchWindow to find the
    /// packing-material type; it stays empty until loading finishes.
    /// </summary>
    private List<ProductType> _productTypes = new List<ProductType>();
    private readonly IUIThreadHelper _uiThreadHelper;

    #region Services and Models

    [ObservableProperty]
    public PackSpecMaterialModel packSpecMaterialModel = new PackSpecMaterialModel();

    /// <summary>
    /// Items are the unit instances the combo boxes bind to, so any selected unit must be one of
    /// these objects, not just one with the same Id.
    /// </summary>
    public ObservableCollection<UOM> UOMs { get; set; } = new ObservableCollection<UOM>();

    // Event to handle dialog closing
    public event Action<bool, Shared.Data.Entities.PackSpecMaterial>? RequestClose;

    // Helper property for multi-layer visibility
    public bool IsMultiLayer => PackSpecMaterialModel.QuantityPerLayer > 0;

    // Helper property for separator visibility
    public bool IsNotFirst => false;

    #endregion

    public PackSpecMaterialDetailVM(PackSpecMaterial? packSpecMaterial = null)
    {
        // Initialize services
        _uomService = ServiceLocator.GetRequiredService<IUOMService>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
        // Not awaited, so the constructor returns before the lists and the model are loaded;
        // InitializeAsync catches its own exceptions and shows their message in a dialog.
        InitializeAsync(packSpecMaterial);
    }

    private async Task InitializeAsync(PackSpecMaterial? packSpecMaterial)
    {
        try
        {
            // Units must be loaded before LoadPackSpecMaterialAsync, which matches the entity's
            // units against UOMs.
            await RefreshDataAsync();

            if (packSpecMaterial == null)
            {
                PrepareNewPackSpecMaterial();
            }
            else
            {
                await LoadPackSpecMaterialAsync(packSpecMaterial);
            }
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message);
        }
    }

    private async Task RefreshDataAsync()
    {
        // Both refreshes start together, and this waits until both have finished.
        await Task.WhenAll(RefreshProductTypes(), RefreshUOMs());
    }

    protected async Task RefreshProductTypes()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () => { _productTypes = await _productTypeService.GetAllAsync(); });
    }

    protected async Task RefreshUOMs()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // The unit Id is captured before the selection is cleared so the same unit can be
            // picked again from the reloaded list.
            Guid? selectedUomId = null;

            UOMs.Clear();
            var uoms = await _uomService.GetAllAsync();

            // Salva o UOMId atual se já existe uma seleção
            if (PackSpecMaterialModel.UOM != null)
            {
                selectedUomId = PackSpecMaterialModel.UOM.Id;
            }

            // Desvincula o ComboBox temporariamente
            PackSpecMaterialModel.UOM = null;

            // Recarrega a coleção na ordem correta
            UOMs.Clear();
            foreach (var uom in uoms)
            {
                UOMs.Add(uom);
            }

            // Restaura a seleção com base no UOMId salvo
            if (selectedUomId.HasValue)
            {
                // Becomes null if the previously selected unit is no longer among the loaded
                // units.
                PackSpecMaterialModel.UOM = UOMs.FirstOrDefault(w => w.Id == selectedUomId);
            }
        });
    }

    protected void PrepareNewPackSpecMaterial()
    {
        PackSpecMaterialModel = new PackSpecMaterialModel();
        // The subscription is on this new model instance, so it must be made after the assignment
        // or QuantityPerLayer changes would not update IsMultiLayer.
        PackSpecMaterialModel.PropertyChanged += PackSpecMaterialModel_PropertyChanged;
    }

    protected async Task LoadPackSpecMaterialAsync(PackSpecMaterial packSpecMaterial)
    {
        // Initialize with existing data
        PackSpecMaterialModel = new PackSpecMaterialModel(packSpecMaterial,
            packSpecMaterial.PackSpecLevel != null
                ? new PackSpecLevelModel(packSpecMaterial.PackSpecLevel)
                : null);

        // Find corresponding entities for ComboBox binding
        if (PackSpecMaterialModel.UOM != null)
            PackSpecMaterialModel.UOM = UOMs.FirstOrDefault(u => u.Id == PackSpecMaterialModel.UOM.Id);
        if (PackSpecMaterialModel.SeparatorUOM != null)
            PackSpecMaterialModel.SeparatorUOM = UOMs.FirstOrDefault(u => u.Id == PackSpecMaterialModel.SeparatorUOM.Id);

        // Listen for property changes of the model
        PackSpecMaterialModel.PropertyChanged += PackSpecMaterialModel_PropertyChanged;

        // Trigger property change notifications for visibility bindings
        OnPropertyChanged(nameof(IsMultiLayer));
        // Raised by hand because the model was replaced after the view bound to these properties.
        OnPropertyChanged(nameof(IsNotFirst));

        await Task.CompletedTask;
    }

    /// <summary>
    /// Only QuantityPerLayer is forwarded; changes to other model properties raise nothing on this
    /// view model.
    /// </summary>
    private void PackSpecMaterialModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Handle property changes for real-time UI updates
        if (e.PropertyName == nameof(PackSpecMaterialModel.QuantityPerLayer))
        {
            OnPropertyChanged(nameof(IsMultiLayer));
        }
    }

    private Product? ShowProductSearchWindow()
    {
        // If product types have not loaded yet or none has this code, no window opens and both
        // search commands do nothing.
        var productType = _productTypes
            .FirstOrDefault(pt => pt.Code == "packingmaterial");

        if (productType == null)
            return null;

        var filter = new ProductFilter()
        {
            ProductTypeIds = new List<Guid>(1) { productType.Id.Value }
        };

        var searchWindow = new ProductSearchWindow(filter, []);
        // A product is returned only when the dialog reports true and has a result; closing or
        // cancelling yields null.
        if (searchWindow.ShowDialog() is true && searchWindow.Result != null)
        {
            return searchWindow.Result;
        }

        return null;
    }

    [RelayCommand]
    private void ProductSearch()
    {
        var product = ShowProductSearchWindow();
        if (product == null)
            return;

        // Auto-fill UOM from product
        PackSpecMaterialModel.Product = product;
        // The unit follows the chosen product's UOMId; if no loaded unit has that Id, the unit
        // becomes null.
        PackSpecMaterialModel.UOM = UOMs.FirstOrDefault(u => u.Id == PackSpecMaterialModel.Product.UOMId);
    }

    [RelayCommand]
    private void ProductClear()
    {
        // Only the product is cleared; the unit set by a previous search stays.
        PackSpecMaterialModel.Product = null;
    }

    [RelayCommand]
    private void SeparatorProductSearch()
    {
        var product = ShowProductSearchWindow();
        if (product == null)
            return;

        // Auto-fill UOM from product
        PackSpecMaterialModel.SeparatorProduct = product;
        // Works like ProductSearch, but for the separator product and separator unit.
        PackSpecMaterialModel.SeparatorUOM = UOMs.FirstOrDefault(u => u.Id == PackSpecMaterialModel.SeparatorProduct.UOMId);
    }

    [RelayCommand]
    private void SeparatorProductClear()
    {
        PackSpecMaterialModel.SeparatorProduct = null;
    }

    protected bool Validate()
    {
        return true;
    }

    protected async Task<bool> ValidateDatabase()
    {
        await Task.CompletedTask;
        return true;
    }

    #region Commands

    [RelayCommand]
    public void Cancel()
    {
        // The false flag and null entity tell the listener the user cancelled.
        RequestClose?.Invoke(false, null);
    }


    [RelayCommand]
    public async Task Save()
    {
        if (!Validate())
            return;

        if (!await ValidateDatabase())
            return;

        // The entity is built from the model's current state only after both validation steps
        // pass.
        var packSpecMaterial = PackSpecMaterialModel.GetPackSpecMaterial();
        RequestClose?.Invoke(true, packSpecMaterial);
    }

    #endregion
}
