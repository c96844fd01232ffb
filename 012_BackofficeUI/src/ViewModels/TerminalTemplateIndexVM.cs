/*
 * View model for a paged, searchable grid of terminal templates. LoadDataAsync asks the template
 * service for one page using CurrentPage, PageSize and SearchQuery, then replaces Items on the UI
 * thread and takes the page number and total back from the result. The paging, search and refresh
 * commands change that state and then reload. Add and Edit open a modal detail window. Delete asks
 * for confirmation before removing a template and reloading. Template change events from the event
 * store also trigger a reload.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Metadata;
using Backoffice.UI.Views;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Shared.Client.Interfaces;
using Shared.Client.Enums;

using Shared.DI;
using Shared.Data.Entities;
using Shared.Wpf.Common;
using Shared.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Backoffice.UI.ViewModels;

public partial class TerminalTemplateIndexVM : ObservableObject, IEntityIndexVM<TerminalTemplate>
{
    public ObservableCollection<TerminalTemplate> Items { get; }
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }
    /// <summary>
    /// Changing the generated SelectedItem property re-evaluates whether Edit and Delete can run,
    /// so their buttons enable or disable with the selection.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private TerminalTemplate selectedItem;

    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ITerminalTemplateService _terminalTemplateService;
    private readonly IUIThreadHelper _uiThreadHelper;

    public TerminalTemplateIndexVM(
        IEntityEventStore entityEventStore,
        IMessageDialogManager messageDialogManager,
        ITerminalTemplateService terminalTemplateService,
        IUIThreadHelper uiThreadHelper)
    {
        Items = new ObservableCollection<TerminalTemplate>();
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _terminalTemplateService = terminalTemplateService;
        _uiThreadHelper = uiThreadHelper;

        // Binding is a property path on TerminalTemplate, so this single column shows each
        // template's Name.
        ColumnDefinitions = [
            new TextDataGridColumnModel { Header = "Nome", Width = "*", Binding = "Name" }
        ];

        // Any add, edit or delete of a template reloads the grid; the returned task is not
        // awaited, so errors from that reload are not observed here. The handler holds the view
        // model only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<TerminalTemplateIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<TerminalTemplate>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                self.LoadDataAsync();
            }
        });

        LoadDataAsync();
    }

    [ObservableProperty]
    private int currentPage = 1;
    [ObservableProperty]
    private int totalPages = 1;
    [ObservableProperty]
    private int pageSize = 1000;
    [ObservableProperty]
    private string searchQuery = string.Empty;

    private async Task LoadDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var paginatedResult = await _terminalTemplateService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery);
            // Items is cleared and refilled inside the UI-thread callback because it is bound to
            // the grid.
            Items.Clear();
            // The page is adopted from the result, not from the request. GoLast asks for page -1
            // and GoPrevious on page 1 asks for 0, so the page shown is whatever the service
            // reports here.
            CurrentPage = paginatedResult.CurrentPage;
            TotalPages = paginatedResult.TotalPages;
            foreach (var item in paginatedResult.Items)
            {
                Items.Add(item);
            }
        });
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        var detailWindow = new TerminalTemplateDetailWindow();
        // ShowDialog blocks until the window closes. No reload follows, so the grid changes only
        // through a change event or another reload.
        detailWindow.ShowDialog();
        await Task.CompletedTask;
    }
    protected bool CanAdd()
    {
        return true;
    }
    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        // This guard repeats CanEdit because GridDoubleClick calls Edit directly, without the
        // command's CanExecute check.
        if (SelectedItem == null) return;

        var detailWindow = new TerminalTemplateDetailWindow(SelectedItem.Id);
        detailWindow.ShowDialog();

        await Task.CompletedTask;
    }
    protected bool CanEdit()
    {
        return SelectedItem != null;
    }

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        if (SelectedItem == null) return;

        var result = _messageDialogManager.Show("Tem a certeza que quer apagar este modelo?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question);
        if (result != MessageDialogResult.Yes) return;

        try
        {
            // If the delete throws, the error is shown and the method returns without reloading.
            // On success, the explicit reload below runs.
            await _terminalTemplateService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Não foi possível apagar o modelo: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }
        await LoadDataAsync();
    }
    protected bool CanDelete()
    {
        return SelectedItem != null;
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
        // The command parameter must be a boxed int; any other type makes this cast throw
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
    public async Task GridDoubleClick(TerminalTemplate? selectedItem)
    {
        // The double-clicked row passed in is ignored; Edit works on the currently bound
        // SelectedItem.
        await Edit();
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Search()
    {
        await LoadDataAsync();
    }
}
