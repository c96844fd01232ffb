/*
 * A supplier picker that loads one page of suppliers from the supplier service into Items and
 * reloads it when a paging or search command runs or a supplier change event arrives. The
 * constructor resolves its services, registers the change handler and then blocks until the first
 * page is loaded. Paging commands set CurrentPage and reload, and the page and total returned by
 * the service replace the requested values. Cancel and Confirm report through RequestClose, which
 * also silences the change handler.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class SupplierSearchVM : ObservableObject
    {
        private readonly ISupplierService _supplierService;
        private readonly IEntityEventStore _entityEventStore;

        private readonly SupplierFilter? _filter;
        /// <summary>
        /// Invoked with true and the selected supplier on confirm, or false and null on cancel; the
        /// constructor already adds a handler, so assigning with = instead of += would drop the
        /// flag that stops event reloads.
        /// </summary>
        public Action<bool, Supplier>? RequestClose;

        public ObservableCollection<Supplier> Items { get; } = new();

        [ObservableProperty]
        private Supplier? selectedItem;

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        private readonly string[] _includes = Array.Empty<string>();

        public SupplierSearchVM(SupplierFilter? filter = null, string[]? includes = null)
        {
            _supplierService = ServiceLocator.GetRequiredService<ISupplierService>();
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();

            _filter = filter;
            _includes = includes ?? Array.Empty<string>();

            // The handler holds the view model only weakly and does nothing once it has asked to
            // close.
            var weakSelf = new WeakReference<SupplierSearchVM>(this);
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Supplier>>((entityEvent) =>
            {
                if (closed || !weakSelf.TryGetTarget(out var self))
                {
                    return;
                }
                // The reload is posted to the application dispatcher so that Items, which the view
                // binds to, is changed on the UI thread.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(async () =>
                {
                    await self.LoadDataAsync();
                });
            });

            // Blocks until the first page is in Items; a failure in the load surfaces here wrapped
            // in an AggregateException.
            Task.Run(async () => await LoadDataAsync()).Wait();
        }

        private async Task LoadDataAsync()
        {
            var includes = _includes ?? ["Country"];
            var paginated = await _supplierService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, _filter, includes);

            // Clearing happens after the await, so the old page stays visible during the fetch and
            // remains if the service call throws.
            Items.Clear();

            // The service's values win, so a request of 0 from GoPrevious on page 1 or -1 from
            // GoLast ends on whatever page the service reports.
            CurrentPage = paginated.CurrentPage;
            TotalPages = paginated.TotalPages;

            foreach (var item in paginated.Items)
            {
                Items.Add(item);
            }
        }

        [RelayCommand]
        public async Task Cancel()
        {
            RequestClose?.Invoke(false, null!);
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Confirm()
        {
            // Without a selection nothing is raised and the dialog stays open.
            if (SelectedItem is null) return;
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
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            CurrentPage += -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoNext()
        {
            CurrentPage += 1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPage(object page)
        {
            // The command parameter must be a boxed int; any other type throws
            // InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(Supplier selectedSupplier)
        {
            // Confirms with SelectedItem rather than the argument, so the double-clicked row
            // counts only once the grid has selected it.
            await Confirm();
        }

        [RelayCommand]
        public async Task Search()
        {
            await LoadDataAsync();
        }
    }
}
