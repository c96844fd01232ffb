/*
 * Drives a paged, searchable list of documents of the type coded "SI", with a series filter and
 * commands to add, edit and print labels. Loading runs in a fixed order: the SI document type
 * first, then the series options, then one page of documents for that type. The type must come
 * first because the page query needs its id. Entity events from the event store keep the list and
 * the series options current. Page and search commands reload all three parts rather than only the
 * documents.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Services;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using Shared.Events.Interfaces;
using Shared.Events;
using Reporting.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentSIIndexVM : ObservableObject, IEntityIndexVM<Document>
    {
        /// <summary>
        /// Injected services; the constructor stores them once and never replaces them.
        /// </summary>
        private readonly ApiDocumentPrintingService _documentPrintingService;
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IReportFileService _reportFileService;
        private readonly ISeriesService _seriesService;
        private readonly IUIThreadHelper _uiThreadHelper;

        // Store the fetched "SI" document type object
        private DocumentType? _siDocumentType;

        // ------------------------------------------------------------------
        // Window Reference
        // ------------------------------------------------------------------
        public System.Windows.Window Window { get; set; }

        // ------------------------------------------------------------------
        // Observables
        // ------------------------------------------------------------------
        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> seriesOptions = new List<KeyValuePair<Guid?, string>>();

        /// <summary>
        /// Set from the series selector; every change reloads the current page through
        /// OnSelectedSeriesIdChanged.
        /// </summary>
        [ObservableProperty]
        private Guid? selectedSeriesId;

        /// <summary>
        /// Each change re-evaluates CanExecute for the listed commands, so buttons enable or
        /// disable as the selection moves.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        [NotifyCanExecuteChangedFor(nameof(PrintDocumentCommand))]
        [NotifyCanExecuteChangedFor(nameof(PrintLabelsCommand))]
        private Document? selectedItem;

        // ------------------------------------------------------------------
        // Collection of Items
        // ------------------------------------------------------------------
        public ObservableCollection<Document> Items { get; } = new ObservableCollection<Document>();
        /// <summary>
        /// Built once in the constructor; each Binding is a property path on Document that the grid
        /// resolves.
        /// </summary>
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }


        // ------------------------------------------------------------------
        // Pagination / Search
        // ------------------------------------------------------------------
        [ObservableProperty]
        private int currentPage = 1;

        /// <summary>
        /// Filled only from the service result, never computed here.
        /// </summary>
        [ObservableProperty]
        private int totalPages = 1;

        /// <summary>
        /// Sent with every page request.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        /// <summary>
        /// Read only when a load runs; editing it alone does not reload, so the Search command must
        /// follow.
        /// </summary>
        [ObservableProperty]
        private string searchQuery = string.Empty;

        // ------------------------------------------------------------------
        // Constructor
        // ------------------------------------------------------------------
        public DocumentSIIndexVM(
            ApiDocumentPrintingService documentPrintingService,
            IDocumentService documentService,
            IDocumentTypeService documentTypeService,
            IEntityEventStore entityEventStore,
            IReportFileService reportFileService,
            ISeriesService seriesService,
            IUIThreadHelper uiThreadHelper)
        {
            _documentPrintingService = documentPrintingService;
            _documentService = documentService;
            _documentTypeService = documentTypeService;
            _entityEventStore = entityEventStore;
            _reportFileService = reportFileService;
            _seriesService = seriesService;
            _uiThreadHelper = uiThreadHelper;

            ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel
                {
                    // "DocumentStatus.Description" and "DocumentStatus.Color" below need the
                    // DocumentStatus navigation, which RefreshDataAsync requests in its includes.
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
            };

            // The handlers hold the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DocumentSIIndexVM>(this);
            // Any series change rebuilds the filter options, so new or renamed series appear
            // without reopening the window.
            _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>((evt) =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshSeriesOptionsAsync();
                }
            });

            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>((evt) =>
            {
                // A document event that arrives before RefreshDocumentTypesAsync has completed is
                // ignored. Only documents of the SI type trigger a reload of the list.
                if (weakSelf.TryGetTarget(out var self) && self._siDocumentType is not null && evt.Entity.DocumentTypeId == self._siDocumentType.Id)
                {
                    _ = self.RefreshDataAsync();
                }
            });


            // Fire off load process
            _ = LoadInitialDataAsync();
        }

        /// <summary>
        /// Order matters: RefreshDataAsync dereferences _siDocumentType, so the type lookup must
        /// finish before the page query.
        /// </summary>
        private async Task LoadDataAsync()
        {
            await RefreshDocumentTypesAsync();
            await RefreshSeriesOptionsAsync();
            await RefreshDataAsync();
        }

        /// <summary>
        /// Called without await from the constructor, so any failure in the three loads is shown in
        /// a message box instead of being lost. If no type has code "SI", First throws and the
        /// message box shows that error.
        /// </summary>
        private async Task LoadInitialDataAsync()
        {
            try
            {
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Erro", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Reloads every document type and keeps the one whose Code is exactly "SI"; First throws
        /// when none matches.
        /// </summary>
        private async Task RefreshDocumentTypesAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                _siDocumentType = documentTypes.First(t => t.Code == "SI");
            });
        }

        private async Task RefreshSeriesOptionsAsync()
        {
            // Runs through the UI-thread helper so the SeriesOptions change is raised on the
            // thread the bound view uses.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var series = await _seriesService.GetAllAsync();
                // The first option has a null key, so choosing it sets SelectedSeriesId to null,
                // and that null is passed as is to the document query.
                var seriesOptions = new List<KeyValuePair<Guid?, string>> { new(null, "Todas") };
                seriesOptions.AddRange(series.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));

                // A new list is assigned instead of mutating the old one, so the generated setter
                // sees a different reference and raises PropertyChanged.
                SeriesOptions = seriesOptions;
            });
        }

        private async Task RefreshDataAsync()
        {
            // Items is an ObservableCollection bound to the grid, so clearing and refilling it
            // happens inside the UI-thread callback.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Navigation properties loaded with each document, matching the location and
                // status paths used by ColumnDefinitions.
                string[] includes = new[]
                {
                    nameof(Document.DestinationLocation),
                    nameof(Document.OriginLocation),
                    nameof(Document.DocumentStatus),
                };

                var result = await _documentService.GetPaginatedOfTypeAndSeriesAsync(
                    _siDocumentType!.Id!.Value,
                    SelectedSeriesId,
                    CurrentPage,
                    PageSize,
                    SearchQuery,
                    includes);

                Items.Clear();
                // The page the service reports replaces the requested one. After GoLast sets -1,
                // CurrentPage here holds whatever page number the result carries.
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;

                // Items is only filled after the call returns, so the grid shows the previous page
                // until then and is then emptied and refilled in one step.
                foreach (var item in result.Items!)
                {
                    Items.Add(item);
                }
            });
        }

        /// <summary>
        /// Reloads only the documents; the type and series lists are left as they are.
        /// </summary>
        partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
        {
            _ = RefreshDataAsync();
        }

        // ------------------------------------------------------------------
        // Index Commands
        // ------------------------------------------------------------------
        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            // Opened with no id for a new document; ShowDialog blocks until the window closes. The
            // list is not reloaded here and changes only through the document event handler or the
            // refresh commands.
            var createWindow = new DocumentSIDetailWindow();
            createWindow.Owner = this.Window;
            createWindow.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            // Guards direct calls such as GridDoubleClick, which do not go through CanEdit.
            if (SelectedItem == null)
                return;

            // Passes only the id, so the detail window does its own loading.
            var editWindow = new DocumentSIDetailWindow(SelectedItem.Id);
            editWindow.Owner = this.Window;
            editWindow.ShowDialog();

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

        [RelayCommand(CanExecute = nameof(CanPrintDocument))]
        public async Task PrintDocument()
        {
            await Task.CompletedTask;
        }

        protected bool CanPrintDocument()
        {
            return false;
        }

        [RelayCommand(CanExecute = nameof(CanPrintLabels))]
        public async Task PrintLabels()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // Uses the first report file of type "palletLabels"; First throws if the list is
            // empty.
            var reportFiles = await _reportFileService.GetByTypeIdAsync("palletLabels", false);
            // Prints for the selected document's id using a fixed printer name and the chosen
            // report file.
            await _documentPrintingService.PrintLabels(SelectedItem!.Id!.Value!, "CITIZEN CT-S310II", reportFiles.First().Id, 1);
        }

        protected bool CanPrintLabels()
        {
            return SelectedItem != null;
        }

        [RelayCommand]
        public async Task GoFirst()
        {
            // Each page command sets CurrentPage and then runs the full three-step load, not only
            // RefreshDataAsync.
            CurrentPage = 1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoLast()
        {
            CurrentPage = -1; // Mark for last page
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // Moves the page number with no bounds check. Example: on page 1 the request asks for
            // page 0, and the result's CurrentPage then replaces it.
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
            // The command parameter must be a boxed int; any other type makes the cast throw.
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
            // Sends the current SearchQuery together with the current page, series and page size.
            await LoadDataAsync();
        }
    }
}
