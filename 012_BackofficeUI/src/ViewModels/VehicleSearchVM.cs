/*
 * View model for a dialog that pages through and searches vehicles and lets the user pick one.
 * Paging, refresh and search commands set the observable page state and then call LoadDataAsync,
 * which requests one page from the vehicle service using CurrentPage, PageSize and SearchQuery,
 * then replaces Items with the result. The dialog closes through RequestClose, with true and the
 * selected vehicle on confirm, or false and null on cancel.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

#pragma warning restore CA1416

namespace Backoffice.UI.ViewModels
{
    public partial class VehicleSearchVM : ObservableObject
    {
        private readonly IEntityEventStore _entityEventStore;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IVehicleService _vehicleService;
        public event Action<bool, Vehicle>? RequestClose;

        public ObservableCollection<Vehicle> Items { get; } = new();
        [ObservableProperty] private int currentPage = 1;
        [ObservableProperty] private int totalPages = 1;
        /// <summary>
        /// Defaults to 1000 rows per page and is sent unchanged with every request.
        /// </summary>
        [ObservableProperty] private int pageSize = 1000;
        [ObservableProperty] private string searchQuery = string.Empty;

        [ObservableProperty]
        private Vehicle? selectedItem;

        public VehicleSearchVM(IEntityEventStore entityEventStore, IUIThreadHelper uiThreadHelper, IVehicleService vehicleService)
        {
            _entityEventStore = entityEventStore;
            _vehicleService = vehicleService;
            _uiThreadHelper = uiThreadHelper;

            // Any change to vehicle data elsewhere reloads the current page with the current
            // search, so the grid stays in step with outside edits. The handler holds the view model
            // only weakly and does nothing once it has asked to close.
            var weakSelf = new WeakReference<VehicleSearchVM>(this);
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Vehicle>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    _ = self.LoadDataAsync();
                }
            });

            // The first load is started without awaiting, so Items fills after the constructor has
            // returned.
            _ = LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            // The fetch and the update both run through the UI thread helper, since Items and the
            // bound properties feed the grid. Items is cleared only after the result arrives, so
            // the old rows stay visible while a page loads.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var result = await _vehicleService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, Array.Empty<string>());
                Items.Clear();
                // CurrentPage is overwritten with the page the result reports, so a requested
                // value such as -1 ends up as that page number.
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;
                foreach (var item in result.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand]
        public async Task Cancel()
        {
            RequestClose?.Invoke(false, null);
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Confirm()
        {
            // Without a selection nothing is raised and the dialog stays open.
            if (SelectedItem is null)
                return;

            RequestClose?.Invoke(true, SelectedItem);
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task GoFirst()
        {
            CurrentPage = 1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoLast()
        {
            // -1 is sent to the service as the requested page, and the real page number comes back
            // through result.CurrentPage.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // The value is not clamped here. The page actually shown is the one the result
            // reports.
            CurrentPage--;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoNext()
        {
            CurrentPage++;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPage(object page)
        {
            // The command parameter must be a boxed int, since any other type makes this cast
            // throw.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }
        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(Vehicle selectedVehicle)
        {
            // The clicked vehicle argument is not used, and confirmation relies on SelectedItem.
            await Confirm();
        }

        [RelayCommand]
        public async Task Search()
        {
            // Reloads with the current page rather than going back to page 1.
            await LoadDataAsync();
        }
    }
}
