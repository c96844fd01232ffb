/*
 * Lists documents of the type whose code is "DF", page by page and filtered by series and search
 * text, for a data grid whose columns it defines itself. The constructor registers change-event
 * handlers and starts a load that fetches the document types, then the series options, then the
 * current page. That order matters because the page query needs the DF type's id. Paging, search
 * and refresh commands set CurrentPage and rerun that whole load, while a series selection or an
 * incoming event reruns only one step. Add and Edit open a modal detail window.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentDFIndexVM : ObservableObject, IEntityIndexVM<Document>
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly ISeriesService _seriesService;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Null until RefreshDocumentTypesAsync has run; RefreshDataAsync reads its Id, so it must
        /// not run before the types are loaded.
        /// </summary>
        private DocumentType _dfDocumentType;

        public ObservableCollection<Document> Items { get; }
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        [ObservableProperty]
        public partial List<KeyValuePair<Guid?, string>> SeriesOptions { get; set; } = [];
        [ObservableProperty]
        public partial Guid? SelectedSeriesId { get; set; }

        /// <summary>
        /// Commands set this before loading, and RefreshDataAsync then overwrites it with the page
        /// number the service returns. A requested value such as -1 or 0 therefore does not stay on
        /// screen.
        /// </summary>
        [ObservableProperty]
        public partial int CurrentPage { get; set; } = 1;
        [ObservableProperty]
        public partial int TotalPages { get; set; } = 1;
        /// <summary>
        /// Number of documents requested per query.
        /// </summary>
        [ObservableProperty]
        public partial int PageSize { get; set; } = 1000;
        [ObservableProperty]
        public partial string SearchQuery { get; set; } = string.Empty;

        /// <summary>
        /// Each change re-evaluates whether Edit and Delete can run, so their buttons enable only
        /// while a row is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        public partial Document? SelectedItem { get; set; }

        public DocumentDFIndexVM
        (
            IDocumentService documentService,
            IDocumentTypeService documentTypeService,
            IEntityEventStore entityEventStore,
            ISeriesService seriesService,
            IUIThreadHelper uiThreadHelper
        )
        {
            _documentService = documentService;
            _documentTypeService = documentTypeService;
            _entityEventStore = entityEventStore;
            _seriesService = seriesService;
            _uiThreadHelper = uiThreadHelper;

            Items = [];

            // Each Binding is a property path on Document. The badge column takes its background
            // from DocumentStatus.Color and its text from DocumentStatus.Description, so those
            // entities must be loaded with every row.
            ColumnDefinitions =
            [
                new TextDataGridColumnModel ()
                {
                    Header = "Documento",
                    Width = "110",
                    Binding= "Barcode"
                },
                new TextDataGridColumnModel ()
                {
                    Header = "Data",
                    Width = "100",
                    Binding = "Date",
                    StringFormat = "dd/MM/yyyy"
                },
                new TextDataGridColumnModel ()
                {
                    Header = "Data Postura",
                    Width = "100",
                    Binding = "LayDate",
                    StringFormat = "dd/MM/yyyy"
                },
                new TextDataGridColumnModel ()
                {
                    Header = "Pavilhao Origem",
                    Width = "*",
                    Binding= "OriginLocationName"
                },
                new TextDataGridColumnModel ()
                {
                    Header = "Armazém Destino",
                    Width = "*",
                    Binding= "DestinationLocationName"
                },
                new BadgeDataGridColumnModel ()
                {
                    Header = "Estado",
                    Width = "140",
                    Binding = "DocumentStatus.Description",
                    Background = "DocumentStatus.Color",
                    Foreground = "White"
                }
            ];

            // The handlers hold the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DocumentDFIndexVM>(this);
            // A Series change rebuilds only the options list; the current page of documents is not
            // reloaded.
            _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>
            (
                (evt) =>
                {
                    if (weakSelf.TryGetTarget(out var self))
                    {
                        // The task is discarded, so the handler returns at once and errors from
                        // this refresh are not caught here.
                        _ = self.RefreshSeriesOptionsAsync();
                    }
                }
            );
            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>
            (
                (evt) =>
                {
                    // _dfDocumentType is set only after LoadDataAsync has fetched the types, so
                    // this handler does nothing until that load has finished.
                    if (weakSelf.TryGetTarget(out var self) && self._dfDocumentType is not null && evt.Entity.DocumentTypeId == self._dfDocumentType.Id)
                    {
                        _ = self.RefreshDataAsync();
                    }
                }
            );

            // The initial load is started without being awaited, because a constructor cannot
            // await; its errors are shown in a message box.
            _ = LoadInitialDataAsync();
        }

        /// <summary>
        /// Types first, then series, then documents: RefreshDataAsync needs _dfDocumentType, which
        /// only the first step sets.
        /// </summary>
        private async Task LoadDataAsync()
        {
            await RefreshDocumentTypesAsync();
            await RefreshSeriesOptionsAsync();
            await RefreshDataAsync();
        }

        /// <summary>
        /// Only this initial load is wrapped in the message box handler. Commands that call
        /// LoadDataAsync directly let its exceptions reach the command instead.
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

        private async Task RefreshDocumentTypesAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync
            (
                async () =>
                {
                    var items = await _documentTypeService.GetAllAsync();
                    // First throws if no type has code "DF", and during the initial load that
                    // error is shown in the message box.
                    _dfDocumentType = items.First(t => t.Code == "DF");
                }
            );
        }

        private async Task RefreshSeriesOptionsAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync
            (
                async () =>
                {
                    var items = await _seriesService.GetAllAsync();

                    // A new list is built and assigned, rather than the old one being changed, so
                    // the property setter raises its change notification.
                    List<KeyValuePair<Guid?, string>> newSeriesOptions = [new KeyValuePair<Guid?, string>(null, "Todas")];
                    newSeriesOptions.AddRange(items.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
                    SeriesOptions = newSeriesOptions;
                }
            );
        }

        private async Task RefreshDataAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync
            (
                async () =>
                {
                    // The three navigation names ask for the destination, origin and status of
                    // each document to come back with it, which the status badge column reads.
                    var result = await _documentService.GetPaginatedOfTypeAndSeriesAsync
                    (
                        _dfDocumentType.Id.Value,
                        SelectedSeriesId,
                        CurrentPage,
                        PageSize,
                        SearchQuery,
                        [nameof(Document.DestinationLocation),
                        nameof(Document.OriginLocation),
                        nameof(Document.DocumentStatus)]
                    );

                    // The bound collection is cleared and refilled item by item, so the grid sees
                    // one reset followed by one add per row.
                    Items.Clear();

                    // The service's page numbers replace the requested ones. For example, GoNext
                    // from the last page asks for one page past the end, and CurrentPage becomes
                    // whatever page the result reports.
                    CurrentPage = result.CurrentPage;
                    TotalPages = result.TotalPages;
                    foreach (var item in result.Items)
                    {
                        Items.Add(item);
                    }
                }
            );
        }

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            // A null id opens the window for a new document. ShowDialog blocks until the window
            // closes, and the list is not reloaded here.
            var detailWindow = new DocumentDFDetailWindow(null);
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
            // Guards direct calls such as GridDoubleClick, which do not go through CanEdit.
            if (SelectedItem is null)
                return;

            var detailWindow = new DocumentDFDetailWindow(SelectedItem.Id);
            detailWindow.ShowDialog();

            await Task.CompletedTask;
        }
        protected bool CanEdit()
        {
            return SelectedItem is not null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            await Task.CompletedTask;
        }
        protected bool CanDelete()
        {
            return SelectedItem is not null;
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
            // -1 is passed to the service as the page, and RefreshDataAsync then replaces it with
            // the returned CurrentPage.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // There is no lower bound here: from page 1 this requests page 0, and the service's
            // answer decides the page shown.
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
            // The boxed parameter is unboxed directly, so anything other than a boxed int throws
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
        public async Task GridDoubleClick(Document? selectedItem)
        {
            // Edit works on SelectedItem, so the row opened is the grid's current selection.
            await Edit();
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Search()
        {
            await LoadDataAsync();
        }

        /// <summary>
        /// Only the documents are reloaded, with CurrentPage kept as it is for the new series.
        /// </summary>
        partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
        {
            _ = RefreshDataAsync();
        }
    }
}
