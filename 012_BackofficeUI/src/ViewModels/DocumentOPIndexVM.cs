/*
 * Lists production order documents a page at a time, filtered by series and search text, for a
 * grid with its own column set. The constructor starts loading without awaiting it; the first load
 * looks up the OP document type, fills the series choices and then the page, and every later
 * command goes through the same load. Series changes from the event store rebuild the series
 * choices, while document changes reload the page only for documents of the OP type. Both reloads
 * run their service call and collection updates through the UI thread helper.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Backoffice.UI.Views;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Production orders (OP) by series, after DocumentMSIndexVM; Add and Edit open
    /// DocumentOPDetailWindow.
    /// </summary>
    public partial class DocumentOPIndexVM : ObservableObject, IEntityIndexVM<Document>
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly ISeriesService _seriesService;
        private readonly IUIThreadHelper _uiThreadHelper;
        /// <summary>
        /// Null until a load succeeds in finding the type; while it is null RefreshDataAsync does
        /// nothing, and each later load tries the lookup again.
        /// </summary>
        private DocumentType? _opDocumentType;

        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> seriesOptions = new();

        [ObservableProperty]
        private Guid? selectedSeriesId;

        /// <summary>
        /// Each change of selection re-evaluates CanEdit, so EditCommand is enabled only while a
        /// row is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        private Document? selectedItem;

        public ObservableCollection<Document> Items { get; } = new();
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string? searchQuery = string.Empty;

        public DocumentOPIndexVM(
            IDocumentService documentService,
            IDocumentTypeService documentTypeService,
            IEntityEventStore entityEventStore,
            ISeriesService seriesService,
            IUIThreadHelper uiThreadHelper)
        {
            _documentService = documentService;
            _documentTypeService = documentTypeService;
            _seriesService = seriesService;
            _uiThreadHelper = uiThreadHelper;

            // Bindings are property paths on Document; the badge column takes its text and
            // background colour from the document's status, which RefreshDataAsync loads as an
            // include.
            ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel { Header = "Documento", Width = "110", Binding = nameof(Document.Barcode) },
                new TextDataGridColumnModel { Header = "Data", Width = "100", Binding = nameof(Document.Date), StringFormat = "dd/MM/yyyy" },
                new TextDataGridColumnModel { Header = "Data Prevista", Width = "100", Binding = nameof(Document.PlannedProductionDate), StringFormat = "dd/MM/yyyy" },
                new TextDataGridColumnModel { Header = "Produto", Width = "*", Binding = "Product.Name" },
                new TextDataGridColumnModel { Header = "Quantidade", Width = "100", Binding = nameof(Document.ProductionQuantity) },
                new BadgeDataGridColumnModel { Header = "Estado", Width = "140", Binding = "DocumentStatus.Description", Background = "DocumentStatus.Color", Foreground = "White" },
            };

            // The handlers hold the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DocumentOPIndexVM>(this);
            entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshSeriesOptionsAsync();
                }
            });
            entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
            {
                // Changes to documents of other types leave the list untouched, and until the OP
                // type is known every document change is ignored.
                if (weakSelf.TryGetTarget(out var self) && self._opDocumentType != null && evt.Entity.DocumentTypeId == self._opDocumentType.Id)
                {
                    self.RefreshDataAsync();
                }
            });

            // Not awaited, so the constructor returns before any data arrives; a failure ends in
            // the error box of LoadInitialDataAsync.
            _ = LoadInitialDataAsync();
        }

        private async Task LoadDataAsync()
        {
            if (_opDocumentType == null)
            {
                // First throws when no type has the code OP; the exception goes to the caller and
                // _opDocumentType stays null.
                _opDocumentType = (await _documentTypeService.GetAllAsync()).First(t => t.Code == "OP");
                await RefreshSeriesOptionsAsync();
            }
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
                // Only this first load is caught here; loads started by the commands are not
                // wrapped in this handler.
                System.Windows.MessageBox.Show(ex.Message, "Erro", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private async Task RefreshSeriesOptionsAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // The null key comes first as the all-series choice and reaches the service as
                // SelectedSeriesId when picked.
                var options = new List<KeyValuePair<Guid?, string>> { new(null, "Todas") };
                options.AddRange((await _seriesService.GetAllAsync()).Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
                SeriesOptions = options;
            });
        }

        partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
        {
            // Not awaited; the page reloads with the current page number and search text.
            RefreshDataAsync();
        }

        private async Task RefreshDataAsync()
        {
            if (_opDocumentType == null) return;
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var includes = new[] { nameof(Document.Product), nameof(Document.DocumentStatus) };
                // The page number is sent as it stands, even 0 after GoPrevious from page 1 or -1
                // from GoLast; CurrentPage and TotalPages are then taken from the result, so the
                // service's answer decides which page shows.
                var result = await _documentService.GetPaginatedOfTypeAndSeriesAsync(_opDocumentType.Id!.Value, SelectedSeriesId, CurrentPage, PageSize, SearchQuery, includes);
                // Items is cleared only once the result has arrived, so a failing query leaves the
                // previous rows in place.
                Items.Clear();
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;
                foreach (var item in result.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand]
        public async Task Add()
        {
            // ShowDialog blocks until the window closes; the list is not reloaded here, only by
            // the document change handler.
            new DocumentOPDetailWindow(null).ShowDialog();
            await Task.CompletedTask;
        }

        private bool CanEdit() => SelectedItem != null;

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            if (SelectedItem == null) return;
            new DocumentOPDetailWindow(SelectedItem.Id).ShowDialog();
            await Task.CompletedTask;
        }

        /// <summary>Empty, as the other document indexes: a document is cancelled in its detail.</summary>
        [RelayCommand]
        public async Task Delete()
        {
            await Task.CompletedTask;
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
            // The page shown afterwards is whatever CurrentPage the result reports for this -1
            // request.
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
            // page must be a boxed int, such as a CommandParameter bound to an int; any other type
            // throws InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(Document? selectedItem)
        {
            // The double-clicked item passed in is ignored; Edit opens the row in SelectedItem.
            await Edit();
        }

        [RelayCommand]
        public async Task Search()
        {
            await LoadDataAsync();
        }
    }
}
