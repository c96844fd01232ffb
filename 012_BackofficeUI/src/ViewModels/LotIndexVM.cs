/*
 * Lists lots filtered by the selected product and the lot-code text, reloads whenever either one
 * changes, and opens a modal detail window for the selected lot. Each refresh takes a new version
 * number before querying and drops its results if a newer refresh has started, so only the latest
 * filter's results reach Lots.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using Backoffice.UI.Views;
using Shared.Data.Filters;
using Shared.Data.Entities;

namespace Backoffice.UI.ViewModels
{
    public partial class LotIndexVM : ObservableObject
    {
        private readonly ILotService _lotService;

        public ObservableCollection<Lot> Lots { get; } = [];
        private int _lotsVersion;

        [ObservableProperty]
        private Product selectedProduct;

        [ObservableProperty]
        private string lotCode = string.Empty;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ViewCommand))]
        private Lot selectedItem;

        public LotIndexVM(
            ILotService lotService)
        {
            _lotService = lotService;

            InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            await RefreshLots();
        }

        private async Task RefreshLots()
        {
            // The version is captured before the await so the check after it can tell whether
            // another refresh began in the meantime.
            var version = ++_lotsVersion;
            var values = await _lotService.GetAllAsync(
                new LotFilter
                {
                    ProductId = SelectedProduct?.Id,
                    CodeSearch = LotCode
                },
                ["Product"]);

            // Typing two characters quickly starts refreshes 1 and 2. If refresh 1 finishes last,
            // its version 1 no longer equals 2, so it returns without touching Lots.
            if (version != _lotsVersion)
            {
                return;
            }

            Lots.Clear();
            foreach (var item in values)
            {
                Lots.Add(item);
            }
        }

        [RelayCommand]
        private void GridDoubleClick()
        {
            // Double-click with no selection does nothing; otherwise it goes through View
            // directly, without the command's CanExecute.
            if (SelectedItem == null) return;
            View();
        }

        [RelayCommand(CanExecute = nameof(CanView))]
        private void View()
        {
            if (SelectedItem == null) return;

            var window = new LotDetailWindow(SelectedItem);
            window.ShowDialog();
        }

        private bool CanView() => SelectedItem is not null;

        // --------------------------------------------------------------------
        // Property changed hooks
        // --------------------------------------------------------------------

        async partial void OnSelectedProductChanged(Product? oldValue, Product? newValue) => await RefreshLots();

        /// <summary>
        /// Every edit to the lot-code text starts a refresh, and the version check throws away the
        /// results of any that finish out of order.
        /// </summary>
        async partial void OnLotCodeChanged(string? oldValue, string newValue) => await RefreshLots();
    }
}
