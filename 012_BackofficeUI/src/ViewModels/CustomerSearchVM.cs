using Backoffice.Factories;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;
using System.Collections.ObjectModel;
using Shared.Common;
using Shared.Events;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// ViewModel for the Customer Search dialog that allows users to search
    /// and select a Customer from a paginated list.
    /// </summary>
    public partial class CustomerSearchVM : ObservableObject
    {
        private readonly ICustomerService _customerService;
        private readonly IWindowFactory _windowFactory;
        private readonly IEntityEventStore _entityEventStore;

        /// <summary>
        /// Collection of Customers to display in the popup list
        /// </summary>
        public ObservableCollection<Customer> Items { get; } = new ObservableCollection<Customer>();

        /// <summary>
        /// Currently selected Customer in the popup list
        /// </summary>
        [ObservableProperty]
        private Customer selectedItem;

        /// <summary>
        /// Current page number
        /// </summary>
        [ObservableProperty]
        private int currentPage = 1;

        /// <summary>
        /// Total number of pages available
        /// </summary>
        [ObservableProperty]
        private int totalPages = 1;

        /// <summary>
        /// Number of items per page
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        /// <summary>
        /// Current search query
        /// </summary>
        [ObservableProperty]
        private string searchQuery = string.Empty;



        /// <summary>
        /// Raised with (true, selected customer) on confirm and with (false, null) on cancel.
        /// </summary>
        public event Action<bool, Customer> RequestClose;

        /// <summary>
        /// Initializes a new instance of the CustomerSearchVM class
        /// </summary>
        /// <param name="customerService">Service for Customer operations</param>
        /// <param name="windowFactory">Factory for creating windows</param>
        public CustomerSearchVM(ICustomerService customerService, IWindowFactory windowFactory, IEntityEventStore entityEventStore)
        {
            _customerService = customerService;
            _windowFactory = windowFactory;
            _entityEventStore = entityEventStore;

            // Any Customer change reloads the current page. The reload is queued on the UI
            // dispatcher because Items is bound to the view. BeginInvoke does not block whoever
            // raised the event. The handler holds the view model only weakly and does nothing once
            // it has asked to close.
            var weakSelf = new WeakReference<CustomerSearchVM>(this);
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Customer>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    Application.Current.Dispatcher.BeginInvoke(async () => await self.LoadDataAsync());
                }
            });

            // Blocks the constructor until the first page has loaded, so Items is already filled
            // when the dialog is shown.
            Task.Run(async () => await LoadDataAsync()).Wait();
        }

        /// <summary>
        /// Loads paginated data from the service based on current search parameters
        /// </summary>
        private async Task LoadDataAsync()
        {

            // Each returned customer carries its related Country.
            var includeProperties = new string[] { nameof(Customer.Country) };
            var result = await _customerService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, includeProperties);

            // Cleared before the new page is added, so Items only ever holds one page.
            Items.Clear();

            // Update pagination info
            CurrentPage = result.CurrentPage;
            // The service's page values replace the requested ones. For example, -1 from GoLast
            // comes back as the actual last page number.
            TotalPages = result.TotalPages;

            // Add items to the collection
            foreach (var item in result.Items)
            {
                Items.Add(item);
            }
        }

        /// <summary>
        /// Command to cancel the selection
        /// </summary>
        [RelayCommand]
        public async Task Cancel()
        {
            RequestClose?.Invoke(false, null);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Command to confirm the selection
        /// </summary>
        [RelayCommand]
        public async Task Confirm()
        {
            // With nothing selected the dialog stays open.
            if (SelectedItem == null)
                return;

            RequestClose?.Invoke(true, SelectedItem);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Command to navigate to the first page
        /// </summary>
        [RelayCommand]
        public async Task GoFirst()
        {
            CurrentPage = 1;
            await LoadDataAsync();
        }

        /// <summary>
        /// Command to navigate to the last page
        /// </summary>
        [RelayCommand]
        public async Task GoLast()
        {
            // -1 asks the service for the last page, and LoadDataAsync then stores the real
            // number.
            CurrentPage = -1; // Special value to indicate last page
            await LoadDataAsync();
        }

        /// <summary>
        /// Command to navigate to the previous page
        /// </summary>
        [RelayCommand]
        public async Task GoPrevious()
        {
            // No lower bound is checked here. The page the service returns replaces the
            // decremented value.
            CurrentPage--;
            await LoadDataAsync();
        }

        /// <summary>
        /// Command to navigate to the next page
        /// </summary>
        [RelayCommand]
        public async Task GoNext()
        {
            // No upper bound is checked here. The page the service returns replaces the
            // incremented value.
            CurrentPage++;
            await LoadDataAsync();
        }

        /// <summary>
        /// Command to navigate to a specific page
        /// </summary>
        /// <param name="page">Page number to navigate to</param>
        [RelayCommand]
        public async Task GoPage(object page)
        {
            // The parameter must be a boxed int. Any other type throws InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        /// <summary>
        /// Command to refresh the data
        /// </summary>
        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        /// <summary>
        /// Command executed when a Customer is selected in the grid (double-click or enter)
        /// </summary>
        /// <param name="selectedCustomer">The selected Customer</param>
        [RelayCommand]
        public async Task GridDoubleClick(Customer selectedCustomer)
        {
            // The argument is not used. Confirm acts on SelectedItem.
            await Confirm();
        }

        /// <summary>
        /// Command to perform a search
        /// </summary>
        [RelayCommand]
        public async Task Search()
        {
            // Uses the current CurrentPage and PageSize. The page is not reset to 1 when the query
            // changes.
            await LoadDataAsync();
        }
    }
}
