/*
 * Backs a paged grid of documents whose type has code "RF", with a series filter, a text search
 * and modal add and edit windows. LoadDataAsync runs three refreshes in a fixed order: resolve the
 * RF document type, rebuild the series options, then fetch one page through the document service.
 * The page step reads the resolved type's Id, so it must come last. Entity events keep the grid
 * current: a series change rebuilds the filter options, and a change to an RF document reloads the
 * page. Paging commands set CurrentPage and rerun the whole load.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using Backoffice.UI.Common;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels;

public partial class DocumentRFIndexVM : ObservableObject, IEntityIndexVM<Document>
{
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly ISeriesService _seriesService;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Stays null until RefreshDocumentTypesAsync finishes. RefreshDataAsync dereferences it, and
    /// the document event handler checks it first.
    /// </summary>
    private DocumentType _rfDocumentType;

    [ObservableProperty]
    private List<KeyValuePair<Guid?, string>> seriesOptions = [];

    [ObservableProperty]
    private Guid? selectedSeriesId;

    [ObservableProperty]
    private int currentPage = 1;

    [ObservableProperty]
    private int totalPages = 1;

    [ObservableProperty]
    private int pageSize = 1000;

    [ObservableProperty]
    private string searchQuery = string.Empty;

    /// <summary>
    /// The attributes make EditCommand and DeleteCommand re-check CanEdit and CanDelete, so their
    /// buttons follow the selection.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private Document? selectedItem;

    public ObservableCollection<Document> Items
    {
        get;
    } = [];

    public ObservableCollection<DataGridColumnModel> ColumnDefinitions
    {
        get;
    }

    public DocumentRFIndexVM(
        IDocumentService documentService,
        IDocumentTypeService documentTypeService,
        IEntityEventStore entityEventStore,
        ISeriesService seriesService,
        IUIThreadHelper uiThreadHelper)
    {
        _documentService = documentService;
        _documentTypeService = documentTypeService;
        _entityEventStore = entityEventStore;
        _seriesService = seriesService;
        _uiThreadHelper = uiThreadHelper;

        // Each Binding is a property path on Document. The badge column shows the status
        // description and takes its background from the status color.
        ColumnDefinitions =
        [
            new TextDataGridColumnModel
            {
                Header = "Documento",
                Width = "110",
                Binding = "Barcode"
            },
            new TextDataGridColumnModel
            {
                Header = "Data",
                Width = "100",
                Binding = "Date",
                StringFormat = "dd/MM/yyyy"
            },
            new TextDataGridColumnModel
            {
                Header = "Fornecedor",
                Width = "*",
                Binding = "SupplierName"
            },
            new BadgeDataGridColumnModel
            {
                Header = "Estado",
                Width = "140",
                Binding = "DocumentStatus.Description",
                Background = "DocumentStatus.Color",
                Foreground = "White"
            }
        ];

        // A change to any series rebuilds the filter options so new or renamed series appear. The
        // handlers hold the view model only weakly, so a closed one can be freed.
        var weakSelf = new WeakReference<DocumentRFIndexVM>(this);
        _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(_ =>
        {
            if (weakSelf.TryGetTarget(out var self))
            {
                self.RefreshSeriesOptionsAsync();
            }
        });
        _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
        {
            // Events that arrive before the RF type is resolved are ignored, as are documents of
            // any other type.
            if (weakSelf.TryGetTarget(out var self) && self._rfDocumentType is not null && evt.Entity.DocumentTypeId == self._rfDocumentType.Id)
            {
                self.RefreshDataAsync();
            }
        });

        // The constructor cannot await, so the load starts detached. Its errors surface through
        // the message box in LoadInitialDataAsync.
        _ = LoadInitialDataAsync();
    }

    private async Task LoadDataAsync()
    {
        await RefreshDocumentTypesAsync();
        await RefreshSeriesOptionsAsync();
        await RefreshDataAsync();
    }

    private async Task LoadInitialDataAsync()
    {
        try
        {
            await LoadDataAsync();
        }
        catch (Exception ex)
        {
            // Only the constructor's load passes through this catch. The commands call
            // LoadDataAsync directly.
            MessageBox.Show(ex.Message, "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private async Task RefreshDocumentTypesAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var documentTypes = await _documentTypeService.GetAllAsync();

            // First throws if no type has code "RF". During the initial load that exception ends
            // up in the message box.
            _rfDocumentType = documentTypes.First(t => t.Code == "RF");
        });
    }

    private async Task RefreshSeriesOptionsAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var series = await _seriesService.GetAllAsync();

            // Example: with series A and B, the options become [(null, "Todas"), (A.Id, "A"),
            // (B.Id, "B")].
            var options = new List<KeyValuePair<Guid?, string>>(1) { new(null, "Todas") };
            options.AddRange(series.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));

            // Assigning a new list raises the property change notification, which an in-place edit
            // of the old list would not do.
            SeriesOptions = options;
        });
    }

    private async Task RefreshDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // These navigation properties are loaded with each document, so the status badge
            // bindings have data to show.
            var includes = new string[]
            {
                nameof(Document.DocumentStatus),
                nameof(Document.DestinationLocation),
                nameof(Document.OriginLocation)
            };

            var uiResult = await _documentService.GetPaginatedOfTypeAndSeriesAsync(
                _rfDocumentType.Id!.Value,
                SelectedSeriesId,
                CurrentPage,
                PageSize,
                SearchQuery,
                includes);

            // The collection is bound to the grid, so it is cleared and refilled inside the
            // UI-thread callback.
            Items.Clear();
            // No change handler exists for CurrentPage, so this assignment does not start another
            // load.
            CurrentPage = uiResult.CurrentPage;
            TotalPages = uiResult.TotalPages;

            foreach (var item in uiResult.Items)
            {
                Items.Add(item);
            }
        });
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        // A null id opens the window for a new document. ShowDialog blocks until the window
        // closes.
        var detail = new DocumentRFDetailWindow(null);
        detail.ShowDialog();

        await Task.CompletedTask;
    }

    protected bool CanAdd()
    {
        return true;
    }

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        // Direct callers such as GridDoubleClick skip CanExecute, so the null check is repeated
        // here.
        if (SelectedItem == null)
        {
            return;
        }

        var detail = new DocumentRFDetailWindow(SelectedItem.Id);
        detail.ShowDialog();

        await Task.CompletedTask;
    }

    protected bool CanEdit()
    {
        return SelectedItem != null;
    }

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        await Task.CompletedTask;
    }

    protected bool CanDelete()
    {
        return SelectedItem != null;
    }

    [RelayCommand]
    public async Task GoFirst()
    {
        // Every paging command reruns the full load, so the document type and series options are
        // refreshed too.
        CurrentPage = 1;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        CurrentPage = -1; // Here LastPage is -1 mark, will be replaced by the backend with the correct value.
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // Neither this nor GoNext checks bounds; page 1 becomes 0 here. The value goes to the
        // service unchanged, and RefreshDataAsync then stores the page number it reports.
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
        // The parameter must be a boxed int, or the cast throws.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GridDoubleClick(Document selectedItem)
    {
        await Edit();

        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Search()
    {
        await LoadDataAsync();
    }

    /// <summary>
    /// Changing the series reloads only the grid rows and keeps the current page number.
    /// </summary>
    partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
    {
        RefreshDataAsync();
    }

    /// <summary>
    /// Selects Date as the sort key, boxed to object so the expression fits the Func&lt;Document,
    /// object&gt; signature.
    /// </summary>
    public static Expression<Func<Document, object>> DefaultSort()
    {
        return item => item.Date;
    }
}
