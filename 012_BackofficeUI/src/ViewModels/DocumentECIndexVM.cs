/*
 * Backs a paged list of documents whose type has the code "EC". It resolves that type, loads the
 * series filter options and fills Items with one page from the document service, all through the
 * UI-thread helper. LoadDataAsync runs these three steps in order because the page query needs the
 * resolved type id. Change events for series, and for documents of that type, trigger the matching
 * refresh. Paging, search and series selection reload through the same path, while Add and Edit
 * open the detail window modally.
 */
using Shared.Data.Common;
using Shared.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Backoffice.UI.Views;
using Shared.Common.Models;

namespace Backoffice.UI.ViewModels;

public partial class DocumentECIndexVM : ObservableObject, IEntityIndexVM<Document>
{
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ISeriesService _seriesService;
    private readonly IUIThreadHelper _uiThreadHelper;
    /// <summary>
    /// Stays null until RefreshDocumentTypesAsync finds the "EC" type, and while it is null the
    /// document event handler skips refreshes.
    /// </summary>
    private DocumentType? _ecDocumentType;

    public ObservableCollection<Document> Items { get; } = [];
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }
    [ObservableProperty]
    private List<KeyValuePair<Guid?, string>> seriesOptions = [];
    [ObservableProperty]
    private Guid? selectedSeriesId;
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private Document? selectedItem;
    [ObservableProperty]
    int currentPage = 1;
    [ObservableProperty]
    int totalPages = 1;
    [ObservableProperty]
    int pageSize = 1000;
    [ObservableProperty]
    string searchQuery = string.Empty;

    public DocumentECIndexVM(IDocumentService documentService, IDocumentTypeService documentTypeService, IEntityEventStore entityEventStore, IMessageDialogManager messageDialogManager, ISeriesService seriesService)
    {
        _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
        _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
        _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _seriesService = seriesService;
        _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
        // Binding and Background are property paths on Document. The badge column reads
        // DocumentStatus, which RefreshDataAsync asks the service to include.
        ColumnDefinitions =
        [
            new TextDataGridColumnModel {
                Header = "Documento",
                Width = "110",
                Binding = "Barcode",
            },
            new TextDataGridColumnModel {
                Header = "Data",
                Width = "100",
                Binding = "Date",
                StringFormat = "dd/MM/yyyy",
            },
            new TextDataGridColumnModel {
                Header = "Cliente",
                Width = "*",
                Binding = "CustomerName",
            },
            new BadgeDataGridColumnModel {
                Header = "Estado",
                Width = "140",
                Binding = "DocumentStatus.Description",
                Background = "DocumentStatus.Color",
                Foreground = "White",
            },
        ];
        // The handlers hold the view model only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<DocumentECIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(evt =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                self.RefreshSeriesOptionsAsync();
            }
        });
        _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt => {
            // Only a changed document whose DocumentTypeId equals the resolved EC type's id causes
            // a reload, and none do until the type has been loaded.
            if (weakSelf.TryGetTarget(out var self) && self._ecDocumentType is not null && evt.Entity.DocumentTypeId == self._ecDocumentType.Id)
            {
                self.RefreshDataAsync();
            }
        });
        _ = LoadDataAsync();
    }

    /// <summary>
    /// Any exception from the three steps, such as no "EC" type existing, ends up in a single error
    /// dialog instead of propagating to the caller.
    /// </summary>
    private async Task LoadDataAsync()
    {
        try
        {
            await RefreshDocumentTypesAsync();
            await RefreshSeriesOptionsAsync();
            await RefreshDataAsync();
        }
        catch (Exception e)
        {
            _messageDialogManager.Show("Erro: " + e.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    private async Task RefreshDocumentTypesAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () => {
            List<DocumentType> documentTypes = await _documentTypeService.GetAllAsync();
            // First throws when no type has this code, and LoadDataAsync turns that into the error
            // dialog.
            _ecDocumentType = documentTypes.First(t => t.Code == "EC");
        });
    }

    private async Task RefreshSeriesOptionsAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () => {
            List<Series> series = await _seriesService.GetAllAsync();
                // With two stored series this yields three entries: the null "Todas" entry, then
                // each series id and name in the order the service returned them.
                List<KeyValuePair<Guid?, string>> auxSeriesOptions =
                [
                    new KeyValuePair<Guid?, string>(null, "Todas")
                ];
            auxSeriesOptions.AddRange(series.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
            SeriesOptions = auxSeriesOptions;
        });
    }

    private async Task RefreshDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () => {
            string[] includes = ["DocumentStatus", "DestinationLocation", "OriginLocation"];
            // The null-forgiving access relies on RefreshDocumentTypesAsync having completed
            // first.
            PaginatedResult<Document> result = await _documentService.GetPaginatedOfTypeAndSeriesAsync(_ecDocumentType!.Id, SelectedSeriesId, CurrentPage, PageSize, SearchQuery, includes);
            // Items is cleared and refilled rather than replaced, because the property is
            // read-only and the bound grid observes this same collection.
            Items.Clear();
            CurrentPage = result.CurrentPage;
            TotalPages = result.TotalPages;
            foreach (Document item in result.Items)
            {
                Items.Add(item);
            }
        });
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        // ShowDialog blocks until the detail window closes.
        new DocumentECDetailWindow().ShowDialog();

        await Task.CompletedTask;
    }

    protected bool CanAdd() => true;

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        if (null == SelectedItem)
            return;
        new DocumentECDetailWindow(SelectedItem.Id).ShowDialog();

        await Task.CompletedTask;
    }

    protected bool CanEdit() => SelectedItem != null;

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Always false, so the Delete command stays disabled.
    /// </summary>
    protected bool CanDelete() => false;

    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        // -1 is sent as the requested page, and whatever page the service returns replaces it in
        // RefreshDataAsync.
        CurrentPage = -1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // No bounds are checked here, and the service's reported page is copied back after
        // loading.
        CurrentPage = CurrentPage - 1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoNext()
    {
        CurrentPage = CurrentPage + 1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPage(object page)
    {
        // The parameter must be a boxed int, since any other type makes the cast throw.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
    {
        // Reloads only the page, keeping CurrentPage and SearchQuery, without resolving the type
        // or series options again.
        _ = RefreshDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Document selectedItem)
    {
        // Edits SelectedItem rather than the passed document, so it depends on the grid selection
        // being updated before the double-click fires.
        await Edit();

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Search()
    {
        // Runs the full load, so SearchQuery is applied together with the current page number.
        await LoadDataAsync();
    }
}
