using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.Wpf.Components;
using System.Collections.ObjectModel;

namespace Shared.Client.Wpf.TerminalDialogs;

/// <summary>
/// Interaction logic for ProductionReturnReplenishmentDialog.xaml
/// </summary>
[ObservableObject]
public partial class ProductionReturnReplenishmentDialog : TerminalDialog
{
    /// <summary>
    /// Stays null unless Confirm passes validation, so a cancelled or closed dialog leaves no
    /// result.
    /// </summary>
    public (Location Location, double Quantity)? Result = null;

    private readonly ILocationService _locationService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IUIThreadHelper _uiThreadHelper;

    private Guid _buildingId;

    /// <summary>
    /// Stock level of the article (it will return the quantity of the article to this location), if visible it will show all the other locations with the article available in stock, so the worker could pick other locations to make the replenishment
    /// </summary>
    [ObservableProperty]
    private StockLevel stockLevel;
    
    /// <summary>
    /// Source location to for the replenishment (visible field so the worker could pick a different location to replenish from)
    /// </summary>
    [ObservableProperty]
	private Location selectedLocation;

    /// <summary>
    /// Quantity to replenish (default is the quantity from the form)
    /// </summary>
    [ObservableProperty]
    private double quantity;

    /// <summary>
    /// Available locations to replenish from (if the user wants to change the location)
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<Location> locations = [];

    public ProductionReturnReplenishmentDialog(StockLevel stockLevel, Location destinationLocation, double quantity)
    {
        _locationService = ServiceLocator.GetRequiredService<ILocationService>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
		_uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

		InitializeComponent();
        DataContext = this;
		// The destination must have a parent; its ParentId is the building used to filter source
		// locations, and a null ParentId throws here.
		_buildingId = destinationLocation.ParentId!.Value;

		// Not awaited, so the constructor returns before the locations load and the defaults are
		// set.
		InitializeAsync(stockLevel, destinationLocation, quantity);
    }

    private async Task InitializeAsync(StockLevel stockLevel, Location destinationLocation, double quantity)
    {
        this.StockLevel = stockLevel;
        await RefreshDataAsync();

        // If the destination is not among the loaded locations, the selection stays null and
        // Confirm rejects it until the worker picks one.
        SelectedLocation = Locations.FirstOrDefault(l => l.Id == destinationLocation.Id);
		Quantity = quantity; // Default to the quantity from the form
    }

	protected async Task RefreshDataAsync()
	{
        await Task.WhenAll(
            RefreshLocations()
        );
	}

    private async Task RefreshLocations() => await _uiThreadHelper.RunOnUIThreadAsync(async () =>
    {
        var locationFilter = new LocationFilter
	    {
		    ParentId = _buildingId,
		    HasStock = true, // Only locations with stock
		    ExcludedIds = [StockLevel.Location.Id!.Value] // Exclude the current location, so it can't be used as replenishment source
	    };

        var locations = await _locationService.GetAllAsync(locationFilter, null, false);
		// The Id is captured before the list is replaced, because the reloaded entries are new
		// instances and the old object would not match any of them.
		var lastSelectedLocationId = SelectedLocation?.Id; 

		Locations.Clear();
        foreach (var location in locations)
            Locations.Add(location);

		// Cleared first so a location that is no longer in the list is never left selected.
		SelectedLocation = null; // Reset the selected location to null

		// The selection is restored by Id only when it still appears in the new results.
		if(lastSelectedLocationId != null)
            SelectedLocation = locations.FirstOrDefault(p => p.Id == lastSelectedLocationId);
	});

    private bool Validate()
    {
        if (SelectedLocation == null)
        {
            _messageDialogManager.Show("Armazem inválido ou vazio", "Erro Validação", Enums.MessageDialogButton.Ok, Enums.MessageDialogIcon.Warning);
            return false;
        }

        // Both zero and negative quantities are rejected.
        if (Quantity <= 0)
        {
            _messageDialogManager.Show("Quantidade inválida ou vazia", "Erro Validação", Enums.MessageDialogButton.Ok, Enums.MessageDialogIcon.Warning);
            return false;
        }

        return true;
    }

    [RelayCommand]
    private void Confirm()
    {
        if (!Validate())
            return;

        // Validate has already confirmed that SelectedLocation is not null.
        Result = (SelectedLocation!, Quantity);
        DialogResult = true;
    }

    [RelayCommand]
    private void Cancel() => DialogResult = false;
}
