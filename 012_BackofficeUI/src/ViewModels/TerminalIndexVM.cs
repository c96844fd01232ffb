/*
 * A paged, searchable list of terminals whose rows also show live connection state. LoadDataAsync
 * rebuilds Items on the UI thread by joining the current page from the terminal service with the
 * hub's list of connected terminal ids. The paging, refresh and search commands change CurrentPage
 * or use SearchQuery, then call that same load. Entity events either reload the page or flip
 * IsConnected on a row already shown. Edit and Delete act on SelectedItem and are enabled only
 * while it is set.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels;

public partial class TerminalIndexVM : ObservableObject, IEntityIndexVM<Terminal> {
  #region Observable Properties
  [ObservableProperty] private int currentPage;
  [ObservableProperty] private int totalPages;
  [ObservableProperty] private int pageSize;
  [ObservableProperty] private string searchQuery;
  /// <summary>
  /// Each change of selection makes Edit and Delete re-query CanExecute, so the view enables them
  /// only while a row is selected.
  /// </summary>
  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(EditCommand))]
  [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
  private TerminalModel selectedItem;
  #endregion
  #region Constructors and Dependencies
  private readonly ApiHubService _apiHubService;
  private readonly IEntityEventStore _entityEventStore;
  private readonly IMessageDialogManager _messageDialogManager;
  private readonly ITerminalService _terminalService;
  private readonly IUIThreadHelper _uiThreadHelper;
  public ObservableCollection<TerminalModel> Items { get; }
  public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }
  public TerminalIndexVM(
    ApiHubService apiHubService,
    IEntityEventStore entityEventStore,
    IMessageDialogManager messageDialogManager,
    ITerminalService terminalService,
    IUIThreadHelper uiThreadHelper
  ) {
    Items = [];
    CurrentPage = 1;
    TotalPages = 1;
    PageSize = 1000;
    SearchQuery = string.Empty;
    _apiHubService = apiHubService;
    _entityEventStore = entityEventStore;
    _messageDialogManager = messageDialogManager;
    _terminalService = terminalService;
    _uiThreadHelper = uiThreadHelper;
    // Each Binding is a property path on TerminalModel. Tipo and Local read the Name of nested
    // objects, which is why LoadDataAsync asks for the Location and TerminalType includes.
    ColumnDefinitions = [
      new TextDataGridColumnModel { Header = "Código", Width = "50", Binding = "Code" },
      new TextDataGridColumnModel { Header = "Nome", Width = "2*", Binding = "Name" },
      new TextDataGridColumnModel { Header = "Tipo", Width = "*", Binding = "TerminalType.Name" },
      new TextDataGridColumnModel { Header = "Local", Width = "*", Binding = "Location.Name" },
      new BoolSymbolDataGridColumnModel { Header = "Ativo", Width = "50", Binding = "Active" },
      new StatusIndicatorDataGridColumnModel { Header = "", Width = "25", Binding = "IsConnected" },
    ];
    // Any change to terminals reloads the current page with the current search text. The handlers
    // hold the view model only weakly, so a closed one can be freed.
    var weakSelf = new WeakReference<TerminalIndexVM>(this);
    _entityEventStore.RegisterHandler<EntitiesChangedEvent<Terminal>>(evt => {
      if (weakSelf.TryGetTarget(out var self)) {
        self.LoadDataAsync();
      }
    });
    // Connection events only update a row on the current page. Terminals not on that page are
    // ignored, and they get their state from the hub's id list on the next load.
    _entityEventStore.RegisterHandler<TerminalConnectedEvent>(evt => {
      if (!weakSelf.TryGetTarget(out var self)) {
        return;
      }
      TerminalModel? terminal = self.Items.FirstOrDefault(
        x => x.Id == evt.Terminal.Id
      );
      if (terminal is not null) {
        terminal.IsConnected = true;
      }
    });
    _entityEventStore.RegisterHandler<TerminalDisconnectedEvent>(evt => {
      if (!weakSelf.TryGetTarget(out var self)) {
        return;
      }
      TerminalModel? terminal = self.Items.FirstOrDefault(
        x => x.Id == evt.Terminal.Id
      );
      if (terminal is not null) {
        terminal.IsConnected = false;
      }
    });
    // The first load starts after the handlers are registered and is not awaited, so the
    // constructor returns before Items is filled.
    LoadDataAsync();
  }
  #endregion
  #region Navigation Commands Functions
  private async Task LoadDataAsync() {
    // The whole load runs on the UI thread because it clears and refills Items, the collection
    // bound to the grid.
    await _uiThreadHelper.RunOnUIThreadAsync(async () => {
      string[] includes = ["Location", "TerminalType"];
      // The connected ids are fetched once per load, and each row's IsConnected is set by checking
      // whether its Id is in this list.
      List<Guid> connectedTerminalIds = await _apiHubService.GetConnectedTerminalIdsAsync();
      PaginatedResult<Terminal> result = await _terminalService.GetPaginatedAsync(
        CurrentPage, PageSize, SearchQuery, includes
      );
      Items.Clear();
      // The page number comes back from the result. A requested value such as -1 from GoLast is
      // therefore replaced by whatever page the service reports.
      CurrentPage = result.CurrentPage;
      TotalPages = result.TotalPages;
      foreach (Terminal item in result.Items) {
        Items.Add(new TerminalModel(item) {
          IsConnected = connectedTerminalIds.Contains(item.Id!.Value)
        });
      }
    });
  }
  #endregion
  #region RelayCommands
  // Add
  [RelayCommand(CanExecute = nameof(CanAdd))]
  public async Task Add() {
    new TerminalDetailWindow(null).ShowDialog();
    await Task.CompletedTask;
  }
  protected bool CanAdd() { return true; }
  // Edit
  [RelayCommand(CanExecute = nameof(CanEdit))]
  public async Task Edit() {
    // This check repeats CanEdit because GridDoubleClick calls Edit directly, which skips the
    // command's CanExecute.
    if (SelectedItem is null) { return; }
    new TerminalDetailWindow(SelectedItem.Id).ShowDialog();
    await Task.CompletedTask;
  }
  protected bool CanEdit() { return SelectedItem is not null; }
  // Delete
  [RelayCommand(CanExecute = nameof(CanDelete))]
  public async Task Delete() {
    if (SelectedItem is null) { return; }
    // Only Yes goes on to delete. No, Cancel or a dismissed dialog leaves the terminal in place.
    if (_messageDialogManager.Show(
      "Tem a certeza que quer apagar este terminal?", "Confirmação",
      MessageDialogButton.YesNoCancel, MessageDialogIcon.Question
    ) != MessageDialogResult.Yes) {
      return;
    }
    try {
      await _terminalService.DeleteAsync(SelectedItem.GetTerminal());
    }
    catch (Exception ex) {
      // On failure the exception message is shown and the reload is skipped, so the list stays as
      // it was.
      _messageDialogManager.Show("Não foi possível apagar o terminal: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
      return;
    }
    await LoadDataAsync();
  }
  protected bool CanDelete() { return SelectedItem is not null; }
  [RelayCommand]
  public async Task GoFirst() {
    CurrentPage = 1;
    await LoadDataAsync();
  }
  [RelayCommand]
  public async Task GoLast() {
    // -1 asks the service for the last page, and LoadDataAsync then stores the real page number it
    // returns.
    CurrentPage = -1;
    await LoadDataAsync();
  }
  [RelayCommand]
  public async Task GoPrevious() {
    // There is no bounds check here. From page 1 this requests page 0, and the page shown is the
    // one the service reports.
    CurrentPage--;
    await LoadDataAsync();
  }
  [RelayCommand]
  public async Task GoNext() {
    CurrentPage++;
    await LoadDataAsync();
  }
  [RelayCommand]
  public async Task GoPage(object page) {
    // The command parameter must be a boxed int, because any other type makes this cast throw.
    CurrentPage = (int) page;
    await LoadDataAsync();
  }
  [RelayCommand]
  public async Task Refresh() {
    await LoadDataAsync();
  }
  [RelayCommand]
  public async Task GridDoubleClick(Terminal selectedTerminal) {
    await Edit();
    await Task.CompletedTask;
  }
  [RelayCommand]
  public async Task Search() { await LoadDataAsync(); }
  #endregion
}
