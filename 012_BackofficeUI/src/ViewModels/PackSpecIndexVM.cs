/*
 * Shows pack specifications in a paged, searchable grid and opens dialogs to add, edit or delete
 * them. Paging, search, refresh, deletion and PackSpec change events from the event store all end
 * in LoadDataAsync. LoadDataAsync fetches one page for CurrentPage, PageSize and SearchQuery and
 * replaces Items on the UI thread. The page number and page count that the service returns replace
 * the local ones, so the page actually shown comes from the service's reply.
 */
using System.Collections.ObjectModel;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels;

public partial class PackSpecIndexVM : ObservableObject, IEntityIndexVM<PackSpec>
{
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IPackSpecService _packSpecService;
    private readonly IUIThreadHelper _uiThreadHelper;

    public ObservableCollection<PackSpec> Items { get; } = [];
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    /// <summary>
    /// Changing the selection re-evaluates whether Edit and Delete are enabled, because both
    /// require a selected item.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(EditCommand))] [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private PackSpec? selectedItem;

    public PackSpecIndexVM(
        IEntityEventStore entityEventStore,
        IMessageDialogManager messageDialogManager,
        IPackSpecService packSpecService,
        IUIThreadHelper uiThreadHelper)
    {
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _packSpecService = packSpecService;
        _uiThreadHelper = uiThreadHelper;
        
        ColumnDefinitions =
        [
            new TextDataGridColumnModel { Header = "Código", Width = "100", Binding = "Code" },
            new TextDataGridColumnModel { Header = "Nome", Width = "*", Binding = "Name" },
            new BoolSymbolDataGridColumnModel { Header = "Ativo", Width = "Auto", Binding = "Active" }
        ];
        
        // Any change event for a PackSpec reloads the current page. The task is not awaited, so
        // the handler returns before loading finishes.
        _entityEventStore.RegisterHandler((EntityChangedEvent<PackSpec> evt) =>
        {
            LoadDataAsync();
        });
        
        // Loads the first page when the view model is created, also without awaiting.
        LoadDataAsync();
    }

    [ObservableProperty] private int currentPage = 1;
    [ObservableProperty] private int totalPages = 1;
    [ObservableProperty] private int pageSize = 1000;
    [ObservableProperty] private string searchQuery = string.Empty;
    
    private async Task LoadDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var result = await _packSpecService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);
            Items.Clear();
            // Taking the reply's page number means a requested page such as -1 or 0 is shown as
            // whatever page the service returned.
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;
            foreach (var item in result.Items)
            {
                Items.Add(item);
            }
        });
    }
    
    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        // ShowDialog blocks until the window closes. Add does not reload, so the grid changes only
        // through a change event or a later refresh.
        var window = new PackSpecDetailWindow();
        window.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanAdd()
    {
        return true;
    }

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        if (SelectedItem == null)
            return;

        // The detail window receives the Id of the selected item to edit.
        var window = new PackSpecDetailWindow(SelectedItem.Id);
        window.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanEdit()
    {        
        return (SelectedItem != null);
    }

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        if (SelectedItem == null)
            return;

        var result = _messageDialogManager.Show(
            $"Tem a certeza que quer apagar esta especificação?",
            "Confirmação",
            MessageDialogButton.YesNo,
            MessageDialogIcon.Question);

        // Any answer other than Yes cancels the delete.
        if (result != MessageDialogResult.Yes)
            return;
            
        try
        {
            await _packSpecService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            // Shows the failure with the exception text and returns without reloading.
            _messageDialogManager.Show("Não foi possível apagar a especificação: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }
        await LoadDataAsync();
    }

    protected bool CanDelete()
    {
        return (SelectedItem != null);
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
        // Requests page -1, and the reply's page number becomes the displayed page.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // On page 1 this requests page 0, and the reply's page number replaces it.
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
        // The parameter must be a boxed int; any other type throws InvalidCastException.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }
    
    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }
    
    [RelayCommand]
    public async Task GridDoubleClick(PackSpec? selectedItem)
    {
        // Ignores its parameter and edits the current SelectedItem.
        await Edit();
        await Task.CompletedTask;
    }
    
    [RelayCommand]
    public async Task Search()
    {
        // Uses the current SearchQuery but keeps CurrentPage, so a search started from page 3 asks
        // for page 3 of the filtered results.
        await LoadDataAsync();
    }
}
