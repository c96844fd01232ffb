/*
 * Lets the user pick one egg grader product from a paged, searchable list. The constructor takes
 * its services from the service locator, starts the first load and subscribes to changes of egg
 * grader products, so the list reloads while the dialog is open. Each paging command sets
 * CurrentPage and calls RefreshDataAsync, which asks the service for that page and then takes the
 * page and page count the result reports. Confirm reads the chosen product again with the caller's
 * includes before raising RequestClose.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels
{
    /// <summary>
    /// Pages through the egg grader products that match the search text; Confirm reloads the
    /// chosen one with the caller's includes and hands it back. Follows ProductSearchDialog.
    /// </summary>
    public partial class EggGraderProductSearchViewModel : ObservableObject
    {
        private readonly IEggGraderProductService _eggGraderProductService;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly string[]? _includes;

        public event Action<bool, EggGraderProduct?>? RequestClose;

        public ObservableCollection<EggGraderProduct> Items { get; } = [];

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        [ObservableProperty]
        private EggGraderProduct? selectedItem;

        public EggGraderProductSearchViewModel(string[]? includes = null)
        {
            _eggGraderProductService = ServiceLocator.GetRequiredService<IEggGraderProductService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _includes = includes;

            // The handler holds the view model only weakly and does nothing once it has asked to
            // close.
            var weakSelf = new WeakReference<EggGraderProductSearchViewModel>(this);
            // Set by the first RequestClose, from Confirm or Cancel; after that, change events no
            // longer reload the list.
            var closed = false;
            RequestClose += (_, _) => closed = true;
            ServiceLocator.GetRequiredService<IEntityEventStore>().RegisterHandler<EntityChangedEvent<EggGraderProduct>>(_ =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshDataAsync();
                }
            });
            // Not awaited: the constructor returns before the first page arrives, and Items fills
            // later on the UI thread.
            _ = RefreshDataAsync();
        }

        public async Task RefreshDataAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Rows load with only their EggGrader included; Confirm fetches the record again
                // with the caller's includes.
                var result = await _eggGraderProductService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, ["EggGrader"]);
                Items.Clear();
                // The page the result reports replaces the requested one, so the -1 from GoLast,
                // or a page past either end, becomes whatever page the service returns.
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;
                foreach (var item in result.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand]
        public async Task Confirm()
        {
            // With no selection, or one without an Id, Confirm does nothing and the dialog stays
            // open.
            if (SelectedItem?.Id == null)
            {
                return;
            }
            var eggGraderProduct = await _eggGraderProductService.FindByIdAsync(SelectedItem.Id.Value, _includes);
            if (eggGraderProduct == null)
            {
                return;
            }
            RequestClose?.Invoke(true, eggGraderProduct);
        }

        [RelayCommand]
        public void Cancel() => RequestClose?.Invoke(false, null);

        [RelayCommand]
        public async Task Search()
        {
            // A new query can have fewer pages, so the search starts again from page 1.
            CurrentPage = 1;
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GoFirst()
        {
            CurrentPage = 1;
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GoLast()
        {
            CurrentPage = -1;
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            CurrentPage--;
            await RefreshDataAsync();
        }

        [RelayCommand]
        public async Task GoNext()
        {
            CurrentPage++;
            await RefreshDataAsync();
        }
    }
}
