/*
 * Drives a supplier-receipt screen. The constructor starts a background load of the document
 * status, document type, series and location lookups, and then a new document is bound to
 * DocumentModel. Line commands open detail dialogs to add, replace or remove entries in
 * DocumentModel.DocumentLines. Save runs Validate and then passes the document to the document
 * service. The cached lookup fields are assigned only in InitializeAsync and are read by
 * PrepareNewDocument, Validate and Save, so those need initialization to have finished. All
 * errors, confirmations and results are shown through the message dialog manager.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CloneExtensions;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Client.Wpf.Dialogs;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class SupplierReceiptViewModel : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly ILocationService _locationService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly ISeriesService _seriesService;
        private readonly ITerminalService _terminalService;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IUOMService _uomService;
        private readonly IEntityEventStore _entityEventStore;

        /// <summary>
        /// These lookups stay null until InitializeAsync completes. Validate and Save read
        /// _documentType.Id and _series.Id directly.
        /// </summary>
        private List<DocumentStatus> _documentStatuses;
        private DocumentStatus _closedDocumentStatus;
        private DocumentType _documentType;
        private Series _series;

        [ObservableProperty] private DocumentModel documentModel = new();
        [ObservableProperty] private ObservableCollection<Location> locations = [];
        /// <summary>
        /// Changing the selection raises CanExecuteChanged on the edit and delete commands, so
        /// their buttons re-evaluate CanEditLine and CanDeleteLine.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditLineCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteLineCommand))]
        private DocumentLineModel? selectedDocumentLine;

        public SupplierReceiptViewModel(IDocumentService documentService,
                                        IDocumentStatusService documentStatusService,
                                        IDocumentTypeService documentTypeService,
                                        ILocationService locationService,
                                        IMessageDialogManager messageDialogManager,
                                        ISeriesService seriesService,
                                        ITerminalService terminalService,
                                        IUIThreadHelper uiThreadHelper,
                                        IUOMService uomService,
                                        IEntityEventStore entityEventStore)
        {
            _documentService = documentService;
            _documentStatusService = documentStatusService;
            _documentTypeService = documentTypeService;
            _locationService = locationService;
            _messageDialogManager = messageDialogManager;
            _seriesService = seriesService;
            _terminalService = terminalService;
            _uiThreadHelper = uiThreadHelper;
            _uomService = uomService;
            _entityEventStore = entityEventStore;

            // The task is discarded, so the constructor returns before any data is loaded.
            // InitializeAsync catches its own exceptions and reports them.
            _ = InitializeAsync();
        }
        [RelayCommand]
        private void SupplierClear()
        {
            DocumentModel.Supplier = null;
        }
        [RelayCommand]
        private void SupplierSearch()
        {
            // The supplier is assigned only when the dialog returns true, so cancelling keeps the
            // current supplier. An accepted dialog with a null Result clears it.
            var dialog = new SupplierSearchDialog(null);
            if (dialog.ShowDialog() == true)
            {
                var supplier = ((Supplier?)dialog.Result);
                DocumentModel.Supplier = supplier;
            }
        }
        private async Task InitializeAsync()
        {
            try
            {
                _documentStatuses = await _documentStatusService.GetAllAsync();
                // First throws InvalidOperationException when no status, type or series has the
                // expected code. The catch below reports it, and the rest of the initialization,
                // including PrepareNewDocument, is skipped.
                _closedDocumentStatus = _documentStatuses.First(ds => ds.Code == "finished");
                var documentTypes = await _documentTypeService.GetAllAsync();
                _documentType = documentTypes.First(d => d.Code == "RM");
                var ss = await _seriesService.GetAllAsync();
                _series = ss.First(s => s.Code == "CEN");

                // Locations are loaded first so the list is filled before a fresh document is
                // prepared.
                await RefreshDataAsync();

                PrepareNewDocument();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro - SupplierReceiptViewModel.LoadDataAsync");
            }
        }
        protected async Task RefreshDataAsync()
        {
            // Task.WhenAll with a single task lets further refresh tasks run in parallel when they
            // are added.
            await Task.WhenAll(RefreshLocations());
        }
        protected async Task RefreshLocations()
        {
            // The whole body runs on the UI thread because Locations is a bound
            // ObservableCollection and is cleared and refilled here.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var locations = await _locationService.GetAllAsync((LocationFilter?)null);

                // The selected id is saved before clearing and then matched against the fresh
                // list, so the model points at an instance in the new list. For example, if the
                // selected location is missing from the reload, DestinationLocation stays null.
                Guid? selectedLocationId = DocumentModel.DestinationLocation?.Id;
                Locations.Clear();
                foreach (var location in locations)
                {
                    Locations.Add(location);
                }
                DocumentModel.DestinationLocation = null;
                if (selectedLocationId != null)
                {
                    DocumentModel.DestinationLocation = locations.FirstOrDefault(p => p.Id == selectedLocationId);
                }
            });
        }
        public void PrepareNewDocument()
        {
            // The document is replaced rather than reset, so bindings see one DocumentModel
            // change. A new receipt starts with the "finished" status and the current time.
            DocumentModel = new DocumentModel
            {
                DocumentType = _documentType,
                Series = _series,
                DocumentStatus = _closedDocumentStatus,
                Date = DateTime.Now
            };
        }
        public async Task LoadDocumentAsync(Guid documentId)
        {
            // These navigation paths ask for the lines and each line's allocations to be loaded
            // together with the document.
            var includes = new string[] { nameof(Document.DocumentLines), $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}" };
            var document = await _documentService.FindByIdAsync(documentId, includes);
            // An unknown id leaves the current DocumentModel unchanged, with no message.
            if (document == null)
                return;
            DocumentModel = new DocumentModel(document);
        }

        [RelayCommand]
        public void AddLine()
        {
            // Passing null gives the dialog no existing line. A line is added only on OK with a
            // non-null result.
            var dialog = new SupplierReceiptDetailDialog(null);
            if (dialog.ShowDialog() == true && dialog.Result != null)
            {
                DocumentModel.DocumentLines.Add(new DocumentLineModel(dialog.Result));
            }
        }
        [RelayCommand(CanExecute = nameof(CanEditLine))]
        public void EditLine()
        {
            if (SelectedDocumentLine is null)
                return;

            var documentLineModel = SelectedDocumentLine;
            // The dialog receives a clone, so edits made before a cancel never touch the line in
            // the list.
            var dialog = new SupplierReceiptDetailDialog(documentLineModel.GetDocumentLine().GetClone());
            if (dialog.ShowDialog() != true || dialog.Result is null)
                return;

            // If the selected line is no longer in the collection, nothing is replaced.
            var index = DocumentModel.DocumentLines.IndexOf(documentLineModel);
            if (index < 0)
                return;

            var documentLine = new DocumentLineModel(dialog.Result);

            // The old model is removed and a new one inserted at the same index, so the line order
            // is kept and the collection raises change notifications.
            DocumentModel.DocumentLines.RemoveAt(index);
            DocumentModel.DocumentLines.Insert(index, documentLine);
        }
        public bool CanEditLine()
        {
            return SelectedDocumentLine is not null;
        }
        [RelayCommand(CanExecute = nameof(CanDeleteLine))]
        public async Task DeleteLine()
        {
            // Because of short-circuiting, no confirmation appears when nothing is selected. Only
            // a Yes answer deletes.
            if (SelectedDocumentLine is null || _messageDialogManager.Show("Tem a certeza que quer apagar esta linha?", "Confirmação", MessageDialogButton.YesNo, Enums.MessageDialogIcon.Question) != Enums.MessageDialogResult.Yes)
                return;

            DocumentModel.DocumentLines.Remove(SelectedDocumentLine);
            // This await only gives the async method an awaited expression. The removal itself is
            // synchronous.
            await Task.CompletedTask;
        }
        public bool CanDeleteLine()
        {
            return SelectedDocumentLine is not null;
        }

        private async Task<bool> Validate()
        {
            // Checks run in order, and the first failure shows its message and returns false, so
            // at most one error is shown per save.
            if (string.IsNullOrWhiteSpace(DocumentModel.SupplierDocumentReference))
            {
                _messageDialogManager.Show("Documento Fornecedor inválido ou vazio", "Erro Validação", MessageDialogButton.OK, Enums.MessageDialogIcon.Error);
                return false;
            }
            if (DocumentModel.Supplier is null)
            {
                _messageDialogManager.Show("Fornecedor inválido ou vazio", "Erro Validação", MessageDialogButton.OK, Enums.MessageDialogIcon.Error);
                return false;
            }
            if (DocumentModel.DestinationLocation is null)
            {
                _messageDialogManager.Show("Local de Destino inválido ou vazio", "Erro Validação", MessageDialogButton.OK, Enums.MessageDialogIcon.Error);
                return false;
            }
            if (DocumentModel.DocumentLines.Count == 0)
            {
                _messageDialogManager.Show("Sem linhas", "Erro Validação", MessageDialogButton.OK, Enums.MessageDialogIcon.Error);
                return false;
            }
            // Only the date parts are compared. A document dated the same day as the last one
            // passes even at an earlier hour, while an earlier day fails. With no previous
            // document (null) the check is skipped.
            var date = await _documentService.GetLastDateAsync(_documentType.Id, _series.Id);
            if (date != null)
            {
                if (DocumentModel.Date.Date < date.Value.Date)
                {
                    _messageDialogManager.Show("Data inferior à data do último documento", "Erro Validação", MessageDialogButton.OK, Enums.MessageDialogIcon.Error);
                    return false;
                }
            }
            return true;

        }
        [RelayCommand]
        public async Task Save()
        {
            if (!await Validate())
                return;

            var document = DocumentModel.GetDocument();
            // The type, status and series ids always come from the cached lookups, whatever the
            // model holds.
            document.DocumentTypeId = _documentType.Id;
            document.DocumentStatusId = _closedDocumentStatus.Id;
            document.SeriesId = _series.Id;

            document = await _documentService.SaveDocumentAsync(document);

            _messageDialogManager.Show("Sucesso", "Documento criado");
        }
    }
}
