/*
 * Backs a paged grid of documents whose type has code "RM", with a series filter, search text and
 * page navigation. On construction it finds the RM document type, then loads the series list, then
 * the current page. Every navigation, search and refresh command repeats that same three-step
 * load. Changes published through the entity event store refresh the series list or the grid, and
 * changing the selected series reloads the grid. Add and Edit open a modal detail window, and
 * label printing sends the selected document to the printing service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Reporting.Interfaces;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels;

public partial class DocumentRMIndexVM : ObservableObject, IEntityIndexVM<Document>
{
    /// <summary>
    /// Owner for the modal detail windows opened by Add and Edit, so it must be set before those
    /// commands run.
    /// </summary>
    public Window Window { get; set; } = null!;
    public ObservableCollection<Document> Items { get; } = [];
    public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

    /// <summary>
    /// Starts with a null key labelled "Todas", followed by one entry per series returned by the
    /// service.
    /// </summary>
    [ObservableProperty]
    private List<KeyValuePair<Guid?, string>> seriesOptions = [];

    [ObservableProperty]
    private Guid? selectedSeriesId;

    // Paginação
    [ObservableProperty]
    private int currentPage = 1;

    /// <summary>
    /// TotalPages and CurrentPage are overwritten from each query result, so a requested page such
    /// as -1 or one past the end is replaced by the page the service reports back.
    /// </summary>
    [ObservableProperty]
    private int totalPages = 1;

    /// <summary>
    /// Sent as the page size to the paginated query, so by default up to 1000 rows are shown per
    /// page.
    /// </summary>
    [ObservableProperty]
    private int pageSize = 1000;

    /// <summary>
    /// Passed unchanged to the paginated query and applied whenever the data is reloaded, not only
    /// by Search.
    /// </summary>
    [ObservableProperty]
    private string searchQuery = string.Empty;

    /// <summary>
    /// Each change re-evaluates CanExecute of the four listed commands, so their buttons update as
    /// soon as the selection changes.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    [NotifyCanExecuteChangedFor(nameof(PrintDocumentCommand))]
    [NotifyCanExecuteChangedFor(nameof(PrintLabelsCommand))]
    private Document? selectedItem = null;

    private readonly ApiDocumentPrintingService _documentPrintingService;
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IEntityEventStore _entityEventStore;
    private readonly IReportFileService _reportFileService;
    private readonly ISeriesService _seriesService;
    private readonly IUIThreadHelper _uiThreadHelper;
    /// <summary>
    /// Set by RefreshDocumentTypesAsync and null until that first load completes, which the
    /// document event handler checks before reading it.
    /// </summary>
    private DocumentType _rmDocumentType = null!;
    public DocumentRMIndexVM(
        ApiDocumentPrintingService documentPrintingService,
        IDocumentService documentService,
        IDocumentTypeService documentTypeService,
        IEntityEventStore entityEventStore,
        IReportFileService reportFileService,
        ISeriesService seriesService,
        IUIThreadHelper uiThreadHelper
    )
    {
        _documentPrintingService = documentPrintingService;
        _documentService = documentService;
        _documentTypeService = documentTypeService;
        _entityEventStore = entityEventStore;
        _reportFileService = reportFileService;
        _seriesService = seriesService;
        _uiThreadHelper = uiThreadHelper;

        // ✅ Inicializar ColumnDefinitions
        ColumnDefinitions =
        [
            new TextDataGridColumnModel
            {
                Header = "Documento",
                Width = "110",
                Binding = "Barcode",
            },
            new TextDataGridColumnModel
            {
                Header = "Data",
                Width = "100",
                Binding = "Date",
                StringFormat ="dd/MM/yyyy"
            },
            new TextDataGridColumnModel
            {
              Header = "Fornecedor",
              Width = "*",
              Binding = "SupplierName"
            },
            new TextDataGridColumnModel
            {
              Header = "Armazém Destino",
              Width = "*",
              Binding = "DestinationLocationName"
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

        // Registar handlers de eventos. The handlers hold the view model only weakly, so a closed
        // one can be freed.
        var weakSelf = new WeakReference<DocumentRMIndexVM>(this);
        // Any series change, whichever series it is, rebuilds the whole option list.
        _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>((evt) =>
        {
            // Atualizar SeriesOptions quando uma série é alterada
            if (weakSelf.TryGetTarget(out var self))
            {
                self.RefreshSeriesOptionsAsync();
            }
        });

        _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>((evt) =>
        {
            // _rmDocumentType is only assigned once LoadDataAsync has fetched the document types.
            // This filter does nothing until then, and limits refreshes to documents of the
            // RM type.
            if (weakSelf.TryGetTarget(out var self) && self._rmDocumentType is not null && evt.Entity.DocumentTypeId == self._rmDocumentType.Id)
            {
                // Atualizar lista quando um documento é alterado
                self.RefreshDataAsync();
            }
        });

        // Carregar dados iniciais
        _ = LoadInitialDataAsync();
    }

    /// <summary>
    /// The RM type must be found before RefreshDataAsync runs, because the query reads its Id.
    /// </summary>
    private async Task LoadDataAsync()
    {
        // Carregar tipos de documento e séries (para os comboboxes)
        await RefreshDocumentTypesAsync();
        await RefreshSeriesOptionsAsync();

        // Carregar dados da grid (com paginação)
        await RefreshDataAsync();
    }

    private async Task LoadInitialDataAsync()
    {
        try
        {
            // A failure in any step stops the remaining ones and shows the exception message,
            // since the constructor discards the task and would otherwise never observe the error.
            await LoadDataAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private async Task RefreshDocumentTypesAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // Obter RM DocumentType
            var documentsTypes = await _documentTypeService.GetAllAsync();
            // First throws if no type has code "RM", and during the initial load that exception
            // ends up in the error message box.
            _rmDocumentType = documentsTypes.First(t => t.Code == "RM");
        });
    }

    private async Task RefreshSeriesOptionsAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            var series = await _seriesService.GetAllAsync();
            // Example: with series A and B the list becomes (null, "Todas"), (A.Id, A.Name),
            // (B.Id, B.Name), and choosing the first entry passes a null SelectedSeriesId to the
            // query.
            var seriesOptions = new List<KeyValuePair<Guid?, string>> {
                new(null, "Todas")
            };
            seriesOptions.AddRange(series.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
            // Assigning a new list, rather than adding to the old one, raises the property change
            // so the combobox rebinds.
            SeriesOptions = seriesOptions;
        });
    }

    private async Task RefreshDataAsync()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // Related entities loaded with each document, and DocumentStatus supplies the badge
            // column's text and colour.
            var includes = new string[] { "DestinationLocation", "OriginLocation", "DocumentStatus" };
            var paginatedResult = await _documentService.GetPaginatedOfTypeAndSeriesAsync(_rmDocumentType.Id!.Value, SelectedSeriesId, CurrentPage, PageSize, SearchQuery, includes);
            // The clear and refill happen inside the UI-thread callback, since Items is bound to
            // the grid.
            Items.Clear();
            CurrentPage = paginatedResult.CurrentPage;
            TotalPages = paginatedResult.TotalPages;
            foreach (var item in paginatedResult.Items)
            {
                Items.Add(item);
            }
        });
    }

    /// <summary>
    /// CurrentPage is kept and sent with the new series, and the page shown afterwards is whatever
    /// the result returns.
    /// </summary>
    partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
    {
        // Atualizar lista quando muda a série selecionada
        _ = RefreshDataAsync();
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    public async Task Add()
    {
        var window = new Views.DocumentRMDetailWindow()
        {
            Owner = Window
        };
        // ShowDialog blocks until the window closes, and the grid is not reloaded here. The
        // Document change handler registered in the constructor refreshes it when such an event
        // arrives.
        window.ShowDialog();
        await Task.CompletedTask;
    }

    protected bool CanAdd() => true;

    [RelayCommand(CanExecute = nameof(CanEdit))]
    public async Task Edit()
    {
        // Guards a direct call, because the command itself is disabled while nothing is selected.
        if (SelectedItem is null)
        {
            return;
        }

        var window = new Views.DocumentRMDetailWindow(SelectedItem.Id)
        {
            Owner = Window
        };
        window.ShowDialog();
        await Task.CompletedTask;
    }
    protected bool CanEdit() => SelectedItem is not null;

    [RelayCommand(CanExecute = nameof(CanDelete))]
    public async Task Delete()
    {
        await Task.CompletedTask;
    }
    protected bool CanDelete() => SelectedItem is not null;

    [RelayCommand(CanExecute = nameof(CanPrintDocument))]
    public async Task PrintDocument()
    {
        await Task.CompletedTask;
    }

    protected bool CanPrintDocument() => false;

    [RelayCommand(CanExecute = nameof(CanPrintLabels))]
    public async Task PrintLabels()
    {
        if (SelectedItem is null)
        {
            return;
        }

        // Only the first report of that type is used, and First throws if there is none, so the
        // exception propagates out of the command.
        var reports = await _reportFileService.GetByTypeIdAsync("palletLabels");
        await _documentPrintingService.PrintLabels(SelectedItem.Id!.Value, "CITIZEN CT-S310II", reports.First().Id, 1);
    }

    protected bool CanPrintLabels() => SelectedItem is not null;

    // Comandos de navegação de página
    [RelayCommand]
    public async Task GoFirst()
    {
        CurrentPage = 1;
        // LoadDataAsync reloads the document types and series as well as the page.
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoLast()
    {
        CurrentPage = -1; // Será reajustado na próxima consulta
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task GoPrevious()
    {
        // There is no lower bound here: on page 1 this requests page 0, and CurrentPage then takes
        // the page the result reports.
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
        // The command parameter must be a boxed int, and any other type throws
        // InvalidCastException on the cast.
        CurrentPage = (int)page;
        await LoadDataAsync();
    }

    [RelayCommand]
    public async Task Refresh()
    {
        // Atualizar toda a página
        await LoadDataAsync();
    }

    /// <summary>
    /// The argument is not used, because Edit acts on SelectedItem.
    /// </summary>
    [RelayCommand]
    public async Task GridDoubleClick(Document? selectedItem)
    {
        // Ao clicar duas vezes, executa o comando Edit
        await Edit();
        await Task.CompletedTask;
    }

    [RelayCommand]
    public async Task Search()
    {
        // Search keeps CurrentPage as it is, so the query text is applied with the page number
        // currently shown.
        await LoadDataAsync();
    }
}
