/*
 * Backs a dialog that links a product to a pack spec with a quantity unit and a total-quantity
 * unit. The constructor wraps an optional entity in a model and starts loading without awaiting
 * it. Loading fetches all pack specs and units one after the other, then binds the model to the
 * loaded instances. Save checks that a pack spec and a total-quantity unit are chosen before
 * returning the built entity through RequestClose.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// ViewModel for PackSpecProductDetailView
/// Handles the link between a product and a PackSpec
/// </summary>
public partial class PackSpecProductDetailVM : ObservableObject
{
    private readonly IPackSpecService _packSpecService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IUOMService _uomService;

    #region Services

    [ObservableProperty]
    private PackSpecProductModel packSpecProductModel = new PackSpecProductModel();
    [ObservableProperty]
    public List<PackSpec> packSpecs = new List<PackSpec>();
    [ObservableProperty]
    public List<UOM> uoms = new List<UOM>();

    // Event to handle dialog closing
    public event Action<bool, PackSpecProduct?>? RequestClose;

    #endregion

    public PackSpecProductDetailVM(PackSpecProduct? packSpecProduct = null)
    {
        // Initialize services
        _packSpecService = ServiceLocator.GetRequiredService<IPackSpecService>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _uomService = ServiceLocator.GetRequiredService<IUOMService>();

        if (packSpecProduct != null)
        {
            PackSpecProductModel = new PackSpecProductModel(packSpecProduct);
        }

        // Not awaited, so the constructor returns before lists are loaded or selections set.
        InitializeAsync();
    }

    private async Task InitializeAsync()
    {
        await RefreshDataAsync();

        // Edit versus add is decided by whether the model has an Id, not by whether an entity was
        // passed in.
        if (PackSpecProductModel.Id.HasValue)
        {
            // Editing existing record
            PackSpecProductModel.PackSpec =
                PackSpecs.FirstOrDefault(hut => hut.Id == PackSpecProductModel.PackSpecId);

            PackSpecProductModel.QuantityUOM = Uoms.FirstOrDefault(uom => uom.Id == PackSpecProductModel.QuantityUOMId);
            PackSpecProductModel.TotalQuantityUOM = Uoms.FirstOrDefault(uom => uom.Id == PackSpecProductModel.TotalQuantityUOMId);
        }
        else
        {
            // Adding new record
            PackSpecProductModel.QuantityUOM = Uoms.FirstOrDefault();
            PackSpecProductModel.TotalQuantityUOM = Uoms.FirstOrDefault();
        }

        await Task.CompletedTask;
    }

    protected async Task RefreshDataAsync()
    {
        PackSpecs = await _packSpecService.GetAllAsync();
        // The two loads run one after the other, not concurrently.
        Uoms = await _uomService.GetAllAsync();
    }

    protected bool Validate()
    {
        // Validate PackSpec
        if (PackSpecProductModel.PackSpec == null)
        {
            _messageDialogManager.Show("Especificação inválida ou vazia", "Erro Validação", MessageDialogButton.OK,
                MessageDialogIcon.Error);
            return false;
        }
        // Validate Total Quantity UOM
        if (PackSpecProductModel.TotalQuantityUOM == null)
        {
            _messageDialogManager.Show("Unidade da Quantidade Total inválida ou vazia", "Erro Validação", MessageDialogButton.OK,
                MessageDialogIcon.Error);
            return false;
        }
        return true;
    }

    #region Commands

    [RelayCommand]
    private void Save()
    {
        if (!Validate())
            return;

        // The entity is built only after validation passes; true marks the dialog as confirmed.
        RequestClose?.Invoke(true, PackSpecProductModel.GetPackSpecProduct());
    }

    [RelayCommand]
    private void Cancel()
    {
        RequestClose?.Invoke(false, null);
    }

    #endregion
}
