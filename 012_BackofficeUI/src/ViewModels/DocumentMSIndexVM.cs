/*
 * Backs a paged grid of documents whose type has code "MS", optionally filtered by series and a
 * search text. LoadDataAsync loads in a fixed order: the MS document type first, because every
 * page query needs its Id, then the series filter list, then the page. Event-store handlers reload
 * the series list when a series changes, and reload the page when a document of the MS type
 * changes. The paging, refresh and search commands set CurrentPage and rerun the whole load. Add
 * and Edit open the detail window as a modal dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Windows;
using Backoffice.UI.Views;
using Shared.Common;
using Shared.Wpf.Common;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentMSIndexVM : ObservableObject, IEntityIndexVM<Document>
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly ISeriesService _seriesService;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Null until RefreshDocumentTypesAsync runs, which is why the Document handler checks it
        /// before refreshing.
        /// </summary>
        private DocumentType _msDocumentType = default!;

        /// <summary>
        /// The first entry always has a null key, so selecting it sets SelectedSeriesId to null.
        /// </summary>
        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> seriesOptions = new();

        [ObservableProperty]
        private Guid? selectedSeriesId;

        /// <summary>
        /// Changing the selection makes the Edit and Delete commands re-check CanEdit and
        /// CanDelete, so their buttons enable or disable with it.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private Document? selectedItem;

        public ObservableCollection<Document> Items { get; } = new();

        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        /// <summary>
        /// With 1000 rows per page, most lists fit on one page.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string? searchQuery = string.Empty;

        public DocumentMSIndexVM(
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

            ColumnDefinitions = new ObservableCollection<DataGridColumnModel>
            {
                new TextDataGridColumnModel
                {
                    Header = "Documento",
                    Width = "110",
                    Binding = nameof(Document.Barcode),
                },
                new TextDataGridColumnModel
                {
                    Header = "Data",
                    Width = "100",
                    Binding = nameof(Document.Date),
                    StringFormat = "dd/MM/yyyy",
                },
                new TextDataGridColumnModel
                {
                    Header = "Armazém Origem",
                    Width = "*",
                    Binding = nameof(Document.OriginLocationName),
                },
                new TextDataGridColumnModel
                {
                    Header = "Armazém Destino",
                    Width = "*",
                    Binding = nameof(Document.DestinationLocationName),
                },
                new BadgeDataGridColumnModel
                {
                    Header = "Estado",
                    Width = "140",
                    Binding = "DocumentStatus.Description",
                    Background = "DocumentStatus.Color",
                    Foreground = "White",
                },
            };

            // The handlers hold the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DocumentMSIndexVM>(this);
            _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshSeriesOptionsAsync();
                }
            });
            // Only changes to documents of the loaded MS type reload the page. Other document
            // types are ignored.
            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt => {
                if (weakSelf.TryGetTarget(out var self) && self._msDocumentType is not null && evt.Entity.DocumentTypeId == self._msDocumentType.Id)
                {
                    self.RefreshDataAsync();
                }
            });
            // Not awaited, so the constructor returns before any data arrives. Load errors are
            // caught inside LoadInitialDataAsync.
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
                // Any failure in the first load is shown as a message box and not rethrown. For
                // example, First throws when no type has code "MS".
                MessageBox.Show(ex.Message, "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private async Task RefreshDocumentTypesAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                // First throws InvalidOperationException when no document type has code "MS", so
                // the load stops before series or documents are fetched.
                _msDocumentType = documentTypes.First(t => t.Code == "MS");
            });
        }

        private async Task RefreshSeriesOptionsAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var series = await _seriesService.GetAllAsync();
                var options =
                    new List<KeyValuePair<Guid?, string>> { new KeyValuePair<Guid?, string>(null, "Todas") };
                options.AddRange(series.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
                // The list is replaced rather than changed in place, because a plain List raises
                // no change notice. The property setter is what tells the view.
                SeriesOptions = options;
            });
        }

        partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
        {
            // The page is reloaded with the new series filter on the current page. This needs
            // _msDocumentType to be loaded already.
            RefreshDataAsync();
        }

        private async Task RefreshDataAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var includes = new[]
                {
                    nameof(Document.DestinationLocation),
                    nameof(Document.OriginLocation),
                    nameof(Document.DocumentStatus)
                };
                // Id.Value throws if the loaded type has no Id. SelectedSeriesId null is passed
                // through as the "Todas" choice.
                var paginatedResult =
                    await _documentService.GetPaginatedOfTypeAndSeriesAsync(_msDocumentType.Id.Value, SelectedSeriesId, CurrentPage, PageSize, SearchQuery, includes);
                Items.Clear();
                // The page shown is the one the service reports, not necessarily the one
                // requested. For example, GoLast asks for page -1 and receives whatever page the
                // service returns.
                CurrentPage = paginatedResult.CurrentPage;
                TotalPages = paginatedResult.TotalPages;
                foreach (var item in paginatedResult.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [RelayCommand(CanExecute = "CanAdd")]
        public async Task Add()
        {
            // A null id opens the window for a new document.
            var detailWindow = new DocumentMSDetailWindow(null);
            // ShowDialog blocks until the window closes. The list is not reloaded here, so new
            // rows appear only through the Document change handler.
            detailWindow.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [RelayCommand(CanExecute = "CanEdit")]
        public async Task Edit()
        {
            if (SelectedItem == null)
            {
                return;
            }
         
            var detailWindow = new DocumentMSDetailWindow(SelectedItem.Id);
            detailWindow.ShowDialog();

            await Task.CompletedTask;
        }

        protected bool CanEdit()
        {
            return SelectedItem != null;
        }

        [RelayCommand(CanExecute = "CanDelete")]
        public async Task Delete()
        {
            // Completes at once without changing anything.
            await Task.CompletedTask;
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
            // -1 is passed to the service as the page number. CurrentPage is then overwritten with
            // the page it returns.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // No lower bound is checked here. From page 1 this requests page 0, and the service's
            // reported page replaces it.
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
            // The command parameter must be a boxed int. Any other type throws
            // InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task Refresh()
        {
            // Reloads the document type and series list as well as the current page.
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(Document? selectedItem)
        {
            // The grid's row argument is not used. Edit acts on SelectedItem, so the
            // double-clicked row must already be selected.
            await Edit();
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Search()
        {
            // Keeps CurrentPage as it is, so a new query is requested on the same page number and
            // then set to whatever page the service returns.
            await LoadDataAsync();
        }
    }
}
