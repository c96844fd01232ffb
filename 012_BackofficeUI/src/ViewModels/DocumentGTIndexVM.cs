/*
 * Shows documents whose type has the code "GT" as a paged grid, filtered by series and search
 * text. Loading runs in a fixed order. The GT document type is fetched first, then the series
 * dropdown options, then the page of documents, because the page query needs the type's Id. The
 * paging, search and refresh commands change CurrentPage and rerun that whole sequence, while
 * picking a series reloads only the documents. Change events for series and documents from the
 * shared event store reload the options or the page, and the commands open a detail window or
 * print labels for the selected document.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Reporting.Interfaces;
using Shared.Client.Services;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Backoffice.UI.Views;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentGTIndexVM : ObservableObject, IEntityIndexVM<Document>
    {
        private readonly ApiDocumentPrintingService _documentPrintingService;
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IReportFileService _reportFileService;
        private readonly ISeriesService _seriesService;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Stays null until RefreshDocumentStatusAsync completes, and RefreshDataAsync dereferences
        /// its Id, so the document page can only be loaded after that step.
        /// </summary>
        private DocumentType _gtDocumentType = default!;

        /// <summary>
        /// The entry with the null key is "Todas"; choosing it sets SelectedSeriesId to null, and
        /// that null is what the document query receives.
        /// </summary>
        [ObservableProperty]
        private List<KeyValuePair<Guid?, string>> seriesOptions = [];

        /// <summary>
        /// Changing this value runs OnSelectedSeriesIdChanged, which reloads the current page of
        /// documents.
        /// </summary>
        [ObservableProperty]
        private Guid? selectedSeriesId;

        /// <summary>
        /// Cleared and refilled in place on each load, so the grid stays bound to the same
        /// collection instance.
        /// </summary>
        public ObservableCollection<Document> Items { get; } = [];

        /// <summary>
        /// Built once in the constructor. Each Binding is a property path on Document, and the
        /// badge column takes its background from DocumentStatus.Color.
        /// </summary>
        public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

        /// <summary>
        /// Each change re-evaluates CanExecute for the edit, delete and print-labels commands, so
        /// those buttons are enabled only while a row is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        [NotifyCanExecuteChangedFor(nameof(PrintLabelsCommand))]
        private Document? selectedItem;

        /// <summary>
        /// Sent to the service as the requested page, then overwritten by the page number the
        /// service reports back.
        /// </summary>
        [ObservableProperty]
        private int currentPage = 1;

        [ObservableProperty]
        private int totalPages = 1;

        /// <summary>
        /// Number of documents requested per page.
        /// </summary>
        [ObservableProperty]
        private int pageSize = 1000;

        /// <summary>
        /// Passed to the document query as it stands on every load.
        /// </summary>
        [ObservableProperty]
        private string searchQuery = string.Empty;

        public DocumentGTIndexVM(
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

            ColumnDefinitions =
            [
                new TextDataGridColumnModel
                {
                    Header = "Documento",
                    Width = "110",
                    Binding = $"Barcode",
                },
                new TextDataGridColumnModel
                {
                    Header = "Data",
                    Width = "100",
                    Binding = $"Date",
                    StringFormat = "dd/MM/yyyy",
                },
                new TextDataGridColumnModel
                {
                    Header = "Local Origem",
                    Width = "*",
                    Binding = $"OriginLocationName",
                },
                new TextDataGridColumnModel
                {
                    Header = "Local Destino",
                    Width = "*",
                    Binding = $"DestinationLocationName",
                },

                new BadgeDataGridColumnModel
                {
                    Header = "Estado",
                    Width = "140",
                    Binding = $"DocumentStatus.Description",
                    Background = "DocumentStatus.Color",
                    Foreground = "White",
                },
            ];

            // The handlers hold the view model only weakly, so a closed one can be freed.
            var weakSelf = new WeakReference<DocumentGTIndexVM>(this);
            // A changed series reloads only the dropdown options and leaves the current
            // SelectedSeriesId as it is.
            _entityEventStore.RegisterHandler<EntityChangedEvent<Series>>(evt =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    _ = self.RefreshSeriesOptionsAsync();
                }
            });

            _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(evt =>
            {
                // _gtDocumentType is still unset until RefreshDocumentStatusAsync has finished, so
                // this handler does nothing until the first load has completed. It reloads only when the
                // changed document is of the GT type.
                if (weakSelf.TryGetTarget(out var self) && self._gtDocumentType is not null && evt.Entity.DocumentTypeId == self._gtDocumentType.Id)
                {
                    _ = self.RefreshDataAsync();
                }
            });

            // This call is not awaited, so the constructor returns before any data is loaded. Any
            // failure in the load is shown in a message box.
            _ = LoadInitialDataAsync();
        }

        /// <summary>
        /// The order matters: RefreshDataAsync reads _gtDocumentType.Id, which the first step sets.
        /// Every paging command calls this, so each page move also refetches the document types and
        /// the series.
        /// </summary>
        private async Task LoadDataAsync()
        {
            await RefreshDocumentStatusAsync();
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
                // Only the message is shown. If the type lookup failed, _gtDocumentType stays
                // null, Items stays empty, and the Document change handler keeps ignoring events.
                System.Windows.MessageBox.Show(ex.Message, "Erro", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fetches all document types and keeps the one whose Code is "GT". First throws
        /// InvalidOperationException when there is none, and during the initial load
        /// LoadInitialDataAsync turns that into a message box.
        /// </summary>
        private async Task RefreshDocumentStatusAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                _gtDocumentType = documentTypes.First(t => t.Code == "GT");
            });
        }

        private async Task RefreshSeriesOptionsAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var series = await _seriesService.GetAllAsync();
                // The null-keyed "Todas" entry comes first, followed by one entry per series in
                // the order the service returns them. A new list is assigned rather than mutated,
                // so the property raises its change notification.
                var options = new List<KeyValuePair<Guid?, string>> { new(null, "Todas") };
                options.AddRange(series.Select(s => new KeyValuePair<Guid?, string>(s.Id, s.Name)));
                SeriesOptions = options;
            });
        }

        private async Task RefreshDataAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Related entities requested with each document; the grid's location and status
                // columns read from them.
                var includes = new[] { "DestinationLocation", "OriginLocation", "DocumentStatus" };
                // Id!.Value throws if _gtDocumentType is still null or has no Id, which is why
                // this must run after RefreshDocumentStatusAsync.
                var paginatedResult = await _documentService.GetPaginatedOfTypeAndSeriesAsync(
                    _gtDocumentType.Id!.Value,
                    SelectedSeriesId,
                    CurrentPage,
                    PageSize,
                    SearchQuery,
                    includes
                );
                // Items is cleared only after the query returns, so a query that throws leaves the
                // previous page on screen.
                Items.Clear();
                // The reported page replaces the requested one. For example, a request of -1 from
                // GoLast ends up showing whatever page number the service returns.
                CurrentPage = paginatedResult.CurrentPage;
                TotalPages = paginatedResult.TotalPages;

                foreach (var item in paginatedResult.Items)
                {
                    Items.Add(item);
                }
            });
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand(CanExecute = nameof(CanAdd))]
        public async Task Add()
        {
            // ShowDialog blocks until the window closes. Nothing reloads here, so the list changes
            // through the Document change handler or the refresh commands.
            new DocumentGTDetailWindow().ShowDialog();
            await Task.CompletedTask;
        }

        protected bool CanAdd()
        {
            return true;
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand(CanExecute = nameof(CanEdit))]
        public async Task Edit()
        {
            // Guards calls that do not go through CanEdit, such as the one from GridDoubleClick.
            if (SelectedItem is null)
            {
                return;
            }

            // Opens the detail window for the selected document's Id and blocks until it closes.
            new DocumentGTDetailWindow(SelectedItem.Id).ShowDialog();
            await Task.CompletedTask;
        }

        protected bool CanEdit()
        {
            return SelectedItem is not null;
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand(CanExecute = nameof(CanDelete))]
        public async Task Delete()
        {
            await Task.CompletedTask;
        }

        protected bool CanDelete()
        {
            return SelectedItem is not null;
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand(CanExecute = nameof(CanPrintDocument))]
        public async Task PrintDocument()
        {
            await Task.CompletedTask;
        }

        protected bool CanPrintDocument()
        {
            return false;
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand(CanExecute = nameof(CanPrintLabels))]
        public async Task PrintLabels()
        {
            if (SelectedItem is null)
            {
                return;
            }

            // Takes the first report file of type "palletLabels"; First throws
            // InvalidOperationException if none is returned.
            var reportFiles = await _reportFileService.GetByTypeIdAsync("palletLabels");
            // Prints one copy with a fixed printer name. SelectedItem.Id!.Value throws if the
            // selected document has no Id.
            await _documentPrintingService.PrintLabels(
                SelectedItem.Id!.Value,
                "CITIZEN CT-S310II",
                reportFiles.First().Id,
                1
            );
        }

        protected bool CanPrintLabels()
        {
            return SelectedItem is not null;
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task GoFirst()
        {
            // Resets to page 1 and reloads through the full LoadDataAsync sequence.
            CurrentPage = 1;
            await LoadDataAsync();
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task GoLast()
        {
            // -1 is sent as the requested page, and the page shown afterwards is the CurrentPage
            // the service reports.
            CurrentPage = -1;
            await LoadDataAsync();
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task GoPrevious()
        {
            // From page 1 this sends page 0, and CurrentPage then takes the page number the
            // service reports.
            CurrentPage--;
            await LoadDataAsync();
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task GoNext()
        {
            // From the last page this requests TotalPages + 1, and the page number the service
            // returns is what gets shown.
            CurrentPage++;
            await LoadDataAsync();
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task GoPage(object page)
        {
            // The command parameter must be a boxed int; any other type makes the cast throw
            // InvalidCastException.
            CurrentPage = (int)page;
            await LoadDataAsync();
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task Refresh()
        {
            // Reloads the types, the series options and the current page, keeping CurrentPage,
            // SelectedSeriesId and SearchQuery as they are.
            await LoadDataAsync();
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task GridDoubleClick(Document selectedItem)
        {
            await Edit();
            await Task.CompletedTask;
        }

        [SuppressMessage(
            "Performance",
            "CA1822:Mark members as static",
            Justification = "RelayCommand"
        )]
        [RelayCommand]
        public async Task Search()
        {
            // Reruns the full load with the current SearchQuery but keeps CurrentPage. A new
            // search therefore asks for the page already shown, for example page 3 of the new
            // results.
            await LoadDataAsync();
        }

        /// <summary>
        /// Reloads only the documents, not the types or series, and keeps CurrentPage. For example,
        /// picking a series while on page 5 requests page 5 of the filtered list. The generated
        /// setter calls this only when the value actually changes.
        /// </summary>
        partial void OnSelectedSeriesIdChanged(Guid? oldValue, Guid? newValue)
        {
            _ = RefreshDataAsync();
        }
    }
}
