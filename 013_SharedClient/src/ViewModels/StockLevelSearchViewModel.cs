/*
 * Fills Items with the stock levels the inventory service returns for one filter and reports the
 * user's choice through RequestClose. Loading starts in the constructor without being awaited. A
 * failed load shows the exception message in an error dialog. The listener gets true and the
 * selected item from Confirm, or false and null from Cancel.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.Wpf.ViewModels
{
    /// <summary>
    /// Lists the stock levels the inventory filter selects and hands back the one chosen (the
    /// production screen moves it into its origin location).
    /// </summary>
    public partial class StockLevelSearchViewModel : ObservableObject
    {
        private readonly IInventoryService _inventoryService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly InventoryFilter _filter;

        public event Action<bool, StockLevel?>? RequestClose;

        public ObservableCollection<StockLevel> Items { get; } = [];

        /// <summary>
        /// The attributes generate SelectedItem and re-run ConfirmCommand's CanExecute on each
        /// change, so the Confirm button is enabled only while a row is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
        private StockLevel? selectedItem;

        public StockLevelSearchViewModel(InventoryFilter filter)
        {
            _inventoryService = ServiceLocator.GetRequiredService<IInventoryService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _filter = filter;

            // The constructor returns before the list is filled, and the discarded task does not
            // fault, because RefreshAsync catches every exception.
            _ = RefreshAsync();
        }

        public async Task RefreshAsync()
        {
            try
            {
                var stockLevels = await _inventoryService.GetStockLevelsAsync(_filter);
                // Clearing comes after the fetch succeeds, so a failed refresh keeps the rows
                // already shown.
                Items.Clear();
                foreach (var stockLevel in stockLevels)
                {
                    Items.Add(stockLevel);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        [RelayCommand(CanExecute = nameof(CanConfirm))]
        public void Confirm()
        {
            if (SelectedItem == null)
            {
                return;
            }
            RequestClose?.Invoke(true, SelectedItem);
        }

        private bool CanConfirm() => SelectedItem != null;

        [RelayCommand]
        public void Cancel() => RequestClose?.Invoke(false, null);
    }
}
