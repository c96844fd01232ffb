using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Components;
using System.Collections.ObjectModel;
using Data.Entities.Models;
using Shared.Common;

namespace Shared.Client.Wpf.TerminalDialogs;

[ObservableObject]
public partial class EggSourceSearchDialog : TerminalDialog
{
    #region "Dependencies"

        // Services
        private readonly IEggSourceService _eggSourceService = ServiceLocator.GetRequiredService<IEggSourceService>();
        private readonly IEntityEventStore _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
        private readonly IUIThreadHelper _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

    #endregion
        
    #region "Properties"

        #region "EggSource Filter"

            private EggSourceFilter _eggSourceFilter;

        #endregion

        // EggSource Collection
        public ObservableCollection<EggSource> Items { get; } = new();

        // Current page number
        [ObservableProperty] private int currentPage = 1;

        // Total number of pages
        [ObservableProperty] private int totalPages = 1;

        // Page size
        [ObservableProperty] private int pageSize = 1000;

        // Search query
        [ObservableProperty] private string searchQuery = string.Empty;

        // Selected item property
        [ObservableProperty] private EggSource selectedItem;

        // Result property
        public EggSource Result;

    #endregion

    /// <summary>
    /// Dialog for searching and selecting an egg source.
    /// </summary>
    public EggSourceSearchDialog(EggSourceFilter? eggSourceFilter = null)
    {

        #region "Assignments"

            DataContext = this;
            _eggSourceFilter = eggSourceFilter;

        #endregion

        // Initialize the window component
        InitializeComponent();

        #region "RegisterHandler"

            // The reload task is discarded, so the handler returns at once and reload exceptions
            // are not observed. The handlers hold the dialog only weakly and do nothing once the
            // dialog is closed.
            var weakSelf = new WeakReference<EggSourceSearchDialog>(this);
            var closed = false;
            Closed += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Location>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshDataAsync();
                }
            });

            _entityEventStore.RegisterHandler<EntityChangedEvent<Supplier>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshDataAsync();
                }
            });

            // The constructor cannot await, so the first load starts here, after
            // InitializeComponent has set up the bindings.
            _ = RefreshDataAsync();

        #endregion

    }

    #region Methods

    /// <summary>
    /// Reloads the current page of egg sources using the search query and filter.
    /// </summary>
    private async Task RefreshDataAsync()
    {
        // Items is bound to the view, so clearing and refilling it runs on the UI thread. Every
        // command and entity event reloads through this method.
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {

            // Get egg sources & total pages with pagination and search
            var result = await _eggSourceService.GetPaginatedAsync(
                CurrentPage,
                PageSize,
                SearchQuery,
                _eggSourceFilter
            );

            // Clear the existing items
            Items.Clear();

            // Update the current page and total pages
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;

            // Add retrieved items to the collection.
            foreach (var item in result.Items)
            {
                Items.Add(item);
            }

        });

    }

    [RelayCommand]
    public void Cancel()
    {
        Close();
    }

    [RelayCommand]
    void Confirm()
    {
        // With nothing selected the dialog stays open and Result stays null.
        if (SelectedItem == null)
        {
            return;
        }

        // Setting DialogResult requires the window to have been opened with ShowDialog. Cancel
        // never sets it, so ShowDialog returns false.
        DialogResult = true;
        Result = SelectedItem;
        Close();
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
        // -1 is sent to the service as the page number. The page that actually loads comes back in
        // result.CurrentPage and replaces this value.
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
        // Neither this nor GoPrevious clamps to 1..TotalPages. The service's returned CurrentPage
        // overwrites whatever is sent.
        CurrentPage++;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task GoPage(object page)
    {
        // The command parameter must be a boxed int. Any other type, such as a string from XAML,
        // throws InvalidCastException.
        CurrentPage = (int)page;
        await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await RefreshDataAsync();
    }

    [RelayCommand]
    public void GridDoubleClick(Product? selectedProduct)
    {
        // The argument is ignored. Confirm uses SelectedItem.
        Confirm();
    }

    [RelayCommand]
    public async Task Search()
    {
        await RefreshDataAsync();
    }

    #endregion

}
