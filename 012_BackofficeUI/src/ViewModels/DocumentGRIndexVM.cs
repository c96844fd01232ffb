/*
 * View model for a paged, searchable grid of the documents whose type has code "GR", filterable by
 * series. The constructor builds the grid columns, subscribes to change events for series and
 * documents, and starts the first load without awaiting it. Each load runs in a fixed order:
 * document types first, to find the GR type, then the series options, then the current page of
 * rows. Paging, search and refresh commands change CurrentPage and rerun that whole load. The page
 * and page count the service returns replace the requested ones, and Add and Edit open a modal
 * detail window.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentGRIndexVM : ObservableObject, IEntityIndexVM<Document>
    {
        #region Variables, Properties and Commands
        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        /// <summary>
        /// Sent as the page size with every row request.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        [ObservableProperty]
        private string searchQuery = string.Empty;

        /// <summary>
        /// The first entry always has a null key labelled "Todas", and that null is passed as the
        /// series filter when it is selected.
        /// </summary>
        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> seriesOptions = new();

        [ObservableProperty]
        private Guid? selectedSeriesId;

        public ObservableCollection<Document> Items { get; } = new();

        /// <summary>
        /// Each change of the selection re-evaluates whether the Edit and Delete commands can run.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private Document selectedItem;

        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly ISeriesService _seriesService;
        private readonly IUIThreadHelper _uiThreadHelper;

        #endregion Variables, Properties and Commands

        #region Constructor and Load Data
        public DocumentGRIndexVM(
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

            // The Binding, Background and StringFormat values are property paths and formats
            // resolved against each Document row. The includes in RefreshDataAsync name the
            // related entities that paths such as DocumentStatus.Description go through.
            ColumnDefinitions =
            [
                    new TextDataGridColumnModel {
                    Header = "Documento",
                    Width = "110",
                    Binding = "Barcode"                },
                    new TextDataGridColumnModel {
                    Header = "Data",
                    Width = "100",
                    Binding = "Date",
                    StringFormat = "dd/MM/yyyy"
                },
                new TextDataGridColumnModel {
                    Header = "Data Postura",
                    Width = "100",
                    Binding = "LayDate",
                    StringFormat = "dd/MM/yyyy"
                },

                new TextDataGridColumnModel {
                    Header = "Pavilhao Origem",
                    Width = "*",
                    Binding = "OriginLocationName"
                },
                new TextDataGridColumnModel {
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
                },

            ];

            // A series change refreshes only the filter options, not the grid rows. The handlers
            // hold the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DocumentGRIndexVM>(this);
            _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshSeriesOptionsAsync();
                }
            });
            // Only changes to documents of the GR type reload the rows, and events that arrive
            // before _grDocumentType is loaded are ignored.
            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt => {
                if (weakSelf.TryGetTarget(out var self) && self._grDocumentType is not null && evt.Entity.DocumentTypeId == self._grDocumentType.Id)
                {
                    self.RefreshDataAsync();
                }
            });

            // The load is started but not awaited, so the constructor returns before any data is
            // present.
            _ = LoadInitialDataAsync();
        }

        /// <summary>
        /// Stays null until RefreshDocumentTypesAsync has run. RefreshDataAsync reads its Id, and
        /// the Document change handler checks it for null.
        /// </summary>
        private DocumentType _grDocumentType;

        private async Task LoadDataAsync()
        {
            // Document types must load first, because RefreshDataAsync casts _grDocumentType.Id.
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
                // Only the initial load catches errors here and shows them in a message box. Loads
                // started by the commands pass their exceptions up to the caller.
                MessageBox.Show(ex.Message, "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private async Task RefreshDocumentTypesAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                // First throws if no document type has code "GR", which makes the initial load
                // show an error.
                _grDocumentType = documentTypes.First(t => t.Code == "GR");
            });
        }

        private async Task RefreshSeriesOptionsAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var allSeries = await _seriesService.GetAllAsync();
                var options = new List<KeyValuePair<Guid?, string>>
                {
                    new(null, "Todas")
                };

                options.AddRange(allSeries.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
                // A new list is assigned instead of changing the old one, so the property setter
                // raises its change notification.
                SeriesOptions = options;
            });
        }

        private async Task RefreshDataAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var includes = new[] { "DestinationLocation", "OriginLocation", "DocumentStatus" };
                // The request uses the current page, page size, search text and selected series,
                // whatever their values are at this moment.
                var result = await _documentService.GetPaginatedOfTypeAndSeriesAsync((Guid)_grDocumentType.Id!, SelectedSeriesId, CurrentPage, PageSize, SearchQuery, includes);

                Items.Clear();
                // The page the service reports overwrites the requested one. For example, GoLast
                // sends -1, and whatever page the service returns is what gets shown.
                CurrentPage = result.CurrentPage;
                TotalPages = result.TotalPages;

                foreach (var item in result.Items)
                {
                    Items.Add(item);
                }

            });
        }
        #endregion Constructor and Load Data

        #region Actions

        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            // A null id opens the window for a new document. ShowDialog blocks until the window
            // closes, and no reload happens here, so the rows change only through the Document
            // change handler or a later command.
            DocumentGRDetailWindow documentGRDetailWindow = new(null);
            documentGRDetailWindow.ShowDialog();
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
            {
                return;
            }
            // Opens the detail window for the selected document's id.
            DocumentGRDetailWindow documentGRDetailWindow = new(SelectedItem.Id);
            documentGRDetailWindow.ShowDialog();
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
            CurrentPage = 1;
            // LoadDataAsync reloads the document types and the series options as well as the rows.
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoLast()
        {
            // -1 is sent to the service as it is, and CurrentPage is then replaced by the page the
            // service returns.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [RelayCommand]
        public async Task GoPrevious()
        {
            // The page is not bounds-checked here: from page 1 this sends 0, and the service's
            // reply sets the final page.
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
            // The parameter must be a boxed int, or the cast throws InvalidCastException.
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
            // The parameter is not used, because Edit reads SelectedItem, so the double-clicked
            // row has to be the selected one already.
            await Edit();
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Search()
        {
            await LoadDataAsync();
        }

        partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
        {
            // Reloads only the rows, keeping the current page number and search text. The series
            // options and document types are not refreshed.
            RefreshDataAsync();
        }

        #endregion Actions
    }
}
