/*
 * A dialog view model for picking an RF-type document from a chosen supplier and series, and
 * choosing which of its lines to take. The constructor blocks until the RF type, the suppliers and
 * the series are loaded and the first document list is fetched. A change of supplier or series
 * reloads the documents. A change of document rebuilds the line models, and each model is hooked
 * so that selection changes re-check whether Confirm can run. Lines already taken, per the
 * preselected map, are hidden, and Confirm or Cancel reports the outcome through RequestClose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Backoffice.Factories;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentRFSearchVM : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentLineService _documentLineService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly Shared.Client.Interfaces.IMessageDialogManager _messageDialogManager;
        private readonly ISupplierService _supplierService;
        private readonly ISeriesService _seriesService;
        private readonly IWindowFactory _windowFactory;

        private readonly Guid _seriesId;
        private readonly Guid _supplierId;

        private DocumentType _rfDocumentType = null!;

        private bool _isLoading;

        public ObservableCollection<Document> Documents { get; } = [];
        public ObservableCollection<Supplier> Suppliers { get; } = [];
        public ObservableCollection<Series> Series { get; } = [];
        public ObservableCollection<DocumentLineModel> DocumentLines { get; } = [];

        [ObservableProperty]
        private string searchQuery = string.Empty;

        [ObservableProperty]
        private Supplier? selectedSupplier;

        [ObservableProperty]
        private Series? selectedSeries;

        [ObservableProperty]
        private Document? selectedDocument;

        [ObservableProperty]
        private DocumentLineModel? selectedDocumentLine;

        /// <summary>
        /// Maps a document id to the ids of its lines that are already taken. A null argument
        /// becomes an empty map, so lookups never need a null check.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> _preSelectedIds;

        /// <summary>
        /// Raised with true and the trimmed document on Confirm, and with false and null on Cancel.
        /// </summary>
        public event Action<bool, Document?>? RequestClose;

        public DocumentRFSearchVM(
            IDocumentService documentService,
            IDocumentLineService documentLineService,
            IDocumentTypeService documentTypeService,
            IEntityEventStore entityEventStore,
            Shared.Client.Interfaces.IMessageDialogManager messageDialogManager,
            ISupplierService supplierService,
            ISeriesService seriesService,
            IWindowFactory windowFactory,
            Guid seriesId,
            Guid supplierId,
            Dictionary<Guid, List<Guid>> preSelectedIds)
        {
            _documentService = documentService;
            _documentLineService = documentLineService;
            _documentTypeService = documentTypeService;

            _entityEventStore = entityEventStore;
            _messageDialogManager = messageDialogManager;
            _supplierService = supplierService;
            _seriesService = seriesService;
            _windowFactory = windowFactory;
            // Subscribed before any line is added, so every model added later gets its
            // PropertyChanged handler.
            DocumentLines.CollectionChanged += OnDocumentLinesChanged;
            _preSelectedIds = preSelectedIds ?? new();
            _seriesId = seriesId;
            _supplierId = supplierId;

            // The load runs on a pool thread and Wait blocks the caller until it ends, so the
            // lists are filled when the constructor returns. A load failure comes out of Wait as
            // an AggregateException.
            Task.Run(async () =>
            {
                await LoadDataAsync();
            }).Wait();
        }

        private void OnDocumentLinesChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (DocumentLineModel item in e.OldItems)
                {
                    item.PropertyChanged -= OnDocumentLinePropertyChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (DocumentLineModel item in e.NewItems)
                {
                    item.PropertyChanged += OnDocumentLinePropertyChanged;
                }
            }

            // Adding or removing lines can change whether any selected line exists, which is what
            // CanConfirm tests.
            ConfirmCommand.NotifyCanExecuteChanged();
        }

        private void OnDocumentLinePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            // Only IsSelected affects CanConfirm, so other property changes are ignored.
            if (e.PropertyName == nameof(DocumentLineModel.IsSelected))
            {
                ConfirmCommand.NotifyCanExecuteChanged();
            }
        }

        private async Task LoadDataAsync()
        {
            var docTypes = await _documentTypeService.GetAllAsync();
            // First throws if no type has the code "RF". RefreshDocuments needs this type's id, so
            // it is fetched before any document query.
            _rfDocumentType = docTypes.First(t => t.Code == "RF");

            // Set before the refreshes because RefreshSuppliers and RefreshSeries null and restore
            // the selection, and each change would otherwise start its own document query.
            _isLoading = true;
            await RefreshSuppliers();
            await RefreshSeries();

            // Supplier and series changes start no document refresh while loading.
            SelectedSupplier = Suppliers.FirstOrDefault(s => s.Id == _supplierId);
            SelectedSeries = Series.FirstOrDefault(s => s.Id == _seriesId);
            _isLoading = false;

            // This single awaited refresh makes sure the list is current when loading ends.
            await RefreshDocuments();
        }

        private async Task RefreshSuppliers()
        {
            var suppliers = await _supplierService.GetAllAsync();

            // The selection is kept by id because the list is refilled with new instances from the
            // service.
            var selectedSupplierId = SelectedSupplier?.Id;

            // Cleared before the list is emptied so the selection never points at a removed item.
            // If the old id is missing from the new list, the selection stays null.
            SelectedSupplier = null;
            Suppliers.Clear();
            foreach (var supplier in suppliers)
            {
                Suppliers.Add(supplier);
            }

            if (selectedSupplierId != null)
            {
                SelectedSupplier = Suppliers.FirstOrDefault(s => s.Id == selectedSupplierId);
            }
        }

        private async Task RefreshSeries()
        {
            var series = await _seriesService.GetAllAsync();

            var selectedSeriesId = SelectedSeries?.Id;

            SelectedSeries = null;
            Series.Clear();
            foreach (var serie in series)
            {
                Series.Add(serie);
            }

            if (selectedSeriesId != null)
            {
                SelectedSeries = Series.FirstOrDefault(s => s.Id == selectedSeriesId);
            }
        }

        partial void OnSelectedSeriesChanged(Series? oldValue, Series? newValue)
        {
            // The returned task is discarded, so a failure in the document query is not observed
            // here.
            if (oldValue == newValue || _isLoading) return;

            // A later supplier change also reloads the document list.
            _ = RefreshDocuments();
        }

        partial void OnSelectedSupplierChanged(Supplier? oldValue, Supplier? newValue)
        {
            if (oldValue == newValue || _isLoading) return;

            _ = RefreshDocuments();
        }

        private async Task RefreshDocuments()
        {
            // With either filter missing the list is emptied and the service is not called.
            if (SelectedSeries == null || SelectedSupplier == null)
            {
                Documents.Clear();
                return;
            }

            // Lines and their products are loaded with the documents, so showing a document's
            // lines needs no further query.
            string[] includes = ["DocumentLines", $"DocumentLines.Product"];
            var documentList = await _documentService.GetAllOfTypeSeriesAndSupplier(_rfDocumentType.Id!.Value, SelectedSeries.Id, SelectedSupplier.Id, includes);

            Documents.Clear();
            foreach (var doc in documentList)
            {
                // Documents without lines are never offered.
                if (doc.DocumentLines == null || doc.DocumentLines.Count == 0)
                    continue;

                // Kept when there is no map entry, or when it lists fewer ids than the document
                // has lines. For example, 3 lines with 2 taken ids is kept, while 3 lines with 3
                // taken ids is dropped. Only the counts are compared.
                if (!_preSelectedIds.TryGetValue(doc.Id!.Value, out var selectedLineIds) || selectedLineIds.Count < doc.DocumentLines.Count)
                    Documents.Add(doc);
            }
        }

        private async Task RefreshDocumentLines()
        {
            DocumentLines.Clear();

            if (SelectedDocument == null)
                return;

            if (SelectedDocument.DocumentLines == null)
                return;

            // With no entry every line is shown.
            var preSelected = _preSelectedIds.GetValueOrDefault(SelectedDocument.Id!.Value) ?? [];

            foreach (var line in SelectedDocument.DocumentLines)
            {
                if (!preSelected.Contains(line.Id!.Value))
                {
                    // Each shown line starts selected, so Confirm is enabled as soon as a document
                    // with at least one free line is picked.
                    var model = new DocumentLineModel(line) { IsSelected = true };
                    DocumentLines.Add(model);
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// The handler is async void, so errors are caught and shown in a dialog rather than
        /// escaping the event.
        /// </summary>
        async partial void OnSelectedDocumentChanged(Document? value)
        {
            try
            {
                await RefreshDocumentLines();
            }
            catch (System.Exception ex)
            {
                _messageDialogManager.Show(ex.Message);
            }
        }

        [RelayCommand]
        public async Task ToggleSelectAll()
        {
            // With any line unselected all become selected; otherwise all are cleared. For
            // example, 2 of 3 selected selects all 3, and 3 of 3 clears all.
            var anyUnselected = DocumentLines.Any(dl => !dl.IsSelected);

            foreach (var documentLine in DocumentLines)
            {
                documentLine.IsSelected = anyUnselected;
            }

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Cancel()
        {
            RequestClose?.Invoke(false, null);
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanConfirm))]
        public async Task Confirm()
        {
            // These guards repeat CanConfirm in case the command runs without its CanExecute
            // check.
            if (SelectedDocument == null) return;

            if (!DocumentLines.Any(dl => dl.IsSelected)) return;

            var selectedLineIds = DocumentLines
                .Where(dlm => dlm.IsSelected)
                .Select(dlm => dlm.Id)
                .ToList();

            // The selected document's own line list is replaced, so the caller receives it holding
            // only the chosen lines. The line ids from the models are matched against the entity
            // lines.
            SelectedDocument.DocumentLines = SelectedDocument.DocumentLines
                .Where(dl => selectedLineIds.Contains(dl.Id))
                .ToList();

            RequestClose?.Invoke(true, SelectedDocument);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Kept in step with OnDocumentLinesChanged and OnDocumentLinePropertyChanged, which ask
        /// the command to re-run this test.
        /// </summary>
        private bool CanConfirm()
        {
            if (SelectedDocument == null) return false;

            if (!DocumentLines.Any(dl => dl.IsSelected)) return false;

            return true;
        }
    }
}
