/*
 * Lets the user search and page through suppliers and pick one. Every navigation, search or query
 * change updates the paging or search state and then calls RefreshDataAsync. That method fetches
 * one page, with Country included, from the supplier service and replaces Items. Supplier change
 * events from the event store also trigger a reload while the dialog is open. Confirm copies
 * SelectedItem into Result and closes the dialog with DialogResult true.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Enums;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Dialogs
{
  [ObservableObject]
  public partial class SupplierSearchDialog : TerminalDialog
  {
    private readonly ISupplierService _supplierService;

    private readonly IEntityEventStore _entityEventStore;

    private readonly SupplierFilter? _filter;

    public Supplier Result;

    public SupplierSearchDialog(SupplierFilter? filter = null)
    {
      DataContext = this;
      _supplierService = ServiceLocator.GetRequiredService<ISupplierService>();
      _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
      _filter = filter;

      InitializeComponent();

      // The handler holds the dialog only weakly and does nothing once the dialog is closed.
      var weakSelf = new WeakReference<SupplierSearchDialog>(this);
      // Set by the Closed event and checked inside the queued action, so a change event that
      // arrives after closing does not reload.
      var closed = false;
      Closed += (_, _) => closed = true;
      _entityEventStore.RegisterHandler<EntityChangedEvent<Supplier>>(evt =>
      {
        // BeginInvoke queues the refresh on the application dispatcher, so the Items changes run
        // on the UI thread whichever thread raised the event.
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          if (!closed && weakSelf.TryGetTarget(out var self))
          {
            _ = self.RefreshDataAsync();
          }
        }));
      });

      // The first load is not awaited, so the constructor returns before any rows are shown.
      _ = RefreshDataAsync();
    }

    public ObservableCollection<Supplier> Items { get; } = new();

    [ObservableProperty]
    private int currentPage = 1;

    [ObservableProperty]
    private int totalPages = 1;

    [ObservableProperty]
    private int pageSize = 1000;

    [ObservableProperty]
    private string searchQuery = String.Empty;

    [ObservableProperty]
    private Supplier? selectedItem;

    private async Task RefreshDataAsync()
    {
      string[] includes = ["Country"];

      var result = await _supplierService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, _filter, includes);

      // Clearing happens only after the await, so the old rows stay visible until the new page
      // arrives.
      Items.Clear();
      // The page number comes back from the service, so a requested page such as -1 or one past
      // the end shows whatever page the service returned.
      CurrentPage = result.CurrentPage;
      TotalPages = result.TotalPages;

      foreach (var item in result.Items)
      {
        Items.Add(item);
      }
    }

    [RelayCommand]
    public void Cancel()
    {
      Close();
    }

    [RelayCommand]
    private void Confirm()
    {
      // Without a selection the dialog stays open and Result stays unset.
      if (SelectedItem is null)
      {
        return;
      }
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

    [RelayCommand]
    public async Task GoPage(object page)
    {
      CurrentPage = (int)page;
      await RefreshDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
      await RefreshDataAsync();
    }

    [RelayCommand]
    public void GridDoubleClick(Supplier selectedSupplier)
    {
      // The double-clicked supplier argument is ignored; Confirm uses SelectedItem.
      Confirm(); // just call confirm!
    }

    [RelayCommand]
    public async Task Search()
    {
      await RefreshDataAsync();
    }

    [RelayCommand]
    public void ClearSearch()
    {
      // Assigning SearchQuery runs OnSearchQueryChanged, which reloads the list.
      SearchQuery = String.Empty;
    }

    /// <summary>
    /// Called by the generated SearchQuery setter, so every change to the query starts a new fetch.
    /// </summary>
    async partial void OnSearchQueryChanged(string oldValue, string newValue)
    {
      if (newValue == oldValue)
      {
        return;
      }
      await RefreshDataAsync();
    }
  }
}
