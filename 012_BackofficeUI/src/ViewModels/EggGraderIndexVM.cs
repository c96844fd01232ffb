/*
 * Shows egg graders in a paged, searchable grid and offers commands to page, search, refresh, edit
 * and delete them. Every path ends in LoadDataAsync. It asks the grader service for the page given
 * by CurrentPage, PageSize and SearchQuery, refills Items and takes the page numbers the service
 * returns. Change events for graders from the entity event store start the same reload, so the
 * grid follows edits made elsewhere.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Wpf.BackofficeWindows;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels;

public partial class EggGraderIndexVM : ObservableObject, IEntityIndexVM<EggGrader>
{
    private readonly IEggGraderService _eggGraderService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Bound to the grid and refilled in place by LoadDataAsync rather than replaced, so the view
    /// keeps the same collection instance.
    /// </summary>
    public ObservableCollection<EggGrader> Items { get; }

    [ObservableProperty]
    private int currentPage = 1;
    [ObservableProperty]
    private int totalPages = 1;
    [ObservableProperty]
    private int pageSize = 1000;
    [ObservableProperty]
    private string searchQuery = string.Empty;

    [ObservableProperty]
    private EggGrader? selectedItem;

    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    public EggGraderIndexVM(IEggGraderService eggGraderService, IEntityEventStore entityEventStore, IMessageDialogManager messageDialogManager, IUIThreadHelper uiThreadHelper)
    {
        Items = new();
        _eggGraderService = eggGraderService;
        _entityEventStore = entityEventStore;
        _messageDialogManager = messageDialogManager;
        _uiThreadHelper = uiThreadHelper;

        // Each Binding is a property path on EggGrader, and the nested paths need the related
        // entity loaded. Nome's 2* width takes twice the leftover space of Centro's *, while
        // Código and Tipo stay 100 wide.
        ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
        {
            new TextDataGridColumnModel()
            {
                Header = "Código",
                Width = "100",
                Binding = nameof(EggGrader.Code),
            },
            new TextDataGridColumnModel()
            {
                Header = "Nome",
                Width = "2*",
                Binding = nameof(EggGrader.Name),
            },
            new TextDataGridColumnModel()
            {
                Header = "Tipo",
                Width = "100",
                Binding = $"{nameof(EggGrader.EggGraderType)}.{nameof(EggGraderType.Name)}",
            },
            new TextDataGridColumnModel()
            {
                Header = "Centro de Classificação",
                Width = "*",
                Binding = $"{nameof(EggGrader.Location)}.{nameof(Location.Name)}",
            },
        };

        // Change events can arrive off the UI thread, and Items is bound to the grid, so the
        // reload is marshalled to the UI thread before it touches the collection. The handler
        // holds the view model only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<EggGraderIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<EggGrader>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                self._uiThreadHelper.RunOnUIThreadAsync(() => self.LoadDataAsync());
            }
        });

        // Starts the first load without awaiting it, since a constructor cannot be async.
        LoadDataAsync();
    }

    private async Task LoadDataAsync()
    {
        // The two property names passed last are the ones the Tipo and Centro columns bind
        // through, so the rows come back with those related entities.
        var result = await _eggGraderService.GetPaginatedAsync(
            CurrentPage,
            PageSize,
            SearchQuery,
            [nameof(EggGrader.EggGraderType),
            nameof(EggGrader.Location)]
        );

        Items.Clear();
        // The service's page number overwrites the requested one. A value such as -1 from GoLast,
        // or one past the end from GoNext, is replaced by whatever page the service reports.
        CurrentPage = result.CurrentPage;
        TotalPages = result.TotalPages;

        foreach (var item in result.Items)
        {
            Items.Add(item);
        }
    }

    [RelayCommand]
    public async Task Add()
    {

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Edit()
    {
        // Does nothing without a selection, and takes the Id of any listed item to be set.
        if (SelectedItem == null) return;
        new EggGraderDetailWindow(SelectedItem.Id!.Value).ShowDialog();

        await Task.CompletedTask;
    }


    [RelayCommand]
    public async Task Delete()
    {
        if (SelectedItem == null) return;
        if (_messageDialogManager.Show("Tem a certeza que quer apagar este cliente?", "Confirmação", Shared.Client.Enums.MessageDialogButton.YesNo, Shared.Client.Enums.MessageDialogIcon.Question)
            != Shared.Client.Enums.MessageDialogResult.Yes) return;

        try
        {
            // Any exception is shown in an error dialog and the reload is skipped, so the row
            // stays in the grid.
            await _eggGraderService.DeleteAsync(SelectedItem);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Não foi possível apagar a classificadora: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return;
        }

        await LoadDataAsync();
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
        // The -1 is sent as is, and the real page number comes back from the service through
        // LoadDataAsync.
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
        // page must be a boxed int, and the cast throws InvalidCastException for any other type,
        // such as a string.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }


    [RelayCommand]
    public async Task GridDoubleClick()
    {
        // A double-click on a row opens the same detail window as Edit.
        await Edit();
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Search()
    {
        // Reloads with the current SearchQuery but keeps CurrentPage, so a search starts from
        // whatever page is showing.
        await LoadDataAsync();
    }
}
