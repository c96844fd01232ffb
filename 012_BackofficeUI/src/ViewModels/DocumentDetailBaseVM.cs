/*
 * Base view model for a document detail window: one document type, chosen by the code the subclass
 * passes in. The constructor resolves every service and starts InitializeAsync without awaiting
 * it. That first runs RefreshData to fill the lookup lists and then either prepares a blank
 * document or loads an existing one. Every later load, whether from save, navigation or
 * initialization, goes through LoadDocumentAsync, which rebinds the header to the instances in the
 * lookup lists and recomputes IsClosed. Subclasses extend RefreshData, LoadDocumentAsync,
 * PrepareNewDocument, DocumentIncludes and BeforeSave, and usually call the base version first.
 */
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Backoffice.UI.Views;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// What the MS, EX, SI and OP detail windows share, after DocumentGRDetailVM: the document of
    /// one type (by its code) with its header and lines, the statuses mapped to that type, record
    /// navigation within the series, save through IDocumentService.SaveDocumentAsync and cancel
    /// through SetDocumentStatusAsync(id, "canceled"). A line's allocations (lot, origin, pallet)
    /// are edited in DocumentLineDetailDialog.
    /// </summary>
    public abstract partial class DocumentDetailBaseVM : ObservableObject
    {
        protected readonly SessionManager _sessionManager;
        protected readonly IDocumentService _documentService;
        protected readonly IDocumentTypeService _documentTypeService;
        protected readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
        protected readonly IHandlingUnitService _handlingUnitService;
        protected readonly ILocationService _locationService;
        protected readonly IMessageDialogManager _messageDialogManager;
        protected readonly IProductService _productService;
        protected readonly ISeriesService _seriesService;
        protected readonly ITerminalService _terminalService;
        protected readonly IUOMService _uomService;
        private readonly DocumentValidator _documentValidator = new DocumentValidator();

        /// <summary>
        /// The code is matched against DocumentType.Code in RefreshData. A code with no matching
        /// type makes loading fail.
        /// </summary>
        private readonly string _documentTypeCode;
        protected DocumentType? _documentType;
        /// <summary>
        /// Holds the mappings of every document type. GetInitialDocumentStatus and the IsClosed
        /// check filter them by _documentType.
        /// </summary>
        private List<DocumentTypeDocumentStatusMapping> _documentTypeDocumentStatusMappings = new();
        /// <summary>
        /// The series of the session's terminal, used as the default series for new documents.
        /// </summary>
        private Series? _terminalSeries;

        /// <summary>
        /// Assigning a new DocumentModel refreshes IsEditMode, DocumentTitle and the Duplicate and
        /// Delete commands. Editing fields inside the current model does not refresh them.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsEditMode))]
        [NotifyPropertyChangedFor(nameof(DocumentTitle))]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private DocumentModel documentModel = new DocumentModel();

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveLineCommand))]
        private DocumentLineModel? selectedLine;

        /// <summary>
        /// IsClosed is true when the loaded document's status is final for this type. It is passed
        /// to the line dialog.
        /// </summary>
        [ObservableProperty]
        private bool isClosed;

        /// <summary>
        /// Holds only the statuses mapped to this type as selectable, in mapping SortOrder.
        /// </summary>
        public ObservableCollection<DocumentStatus> DocumentStatuses { get; } = new();
        public ObservableCollection<Series> Series { get; } = new();
        public ObservableCollection<Location> Locations { get; } = new();
        public ObservableCollection<UOM> Uoms { get; } = new();
        public ObservableCollection<HandlingUnit> HandlingUnits { get; } = new();

        /// <summary>The window that shows this view model; its code-behind sets it.</summary>
        public Window? Window { get; set; }

        /// <summary>
        /// The window subscribes to this to close itself. It is raised on Cancel and when
        /// initialization fails.
        /// </summary>
        public event Action? RequestClose;

        public bool IsEditMode => DocumentModel.Id != null;

        /// <summary>
        /// An existing document is titled by its type description and barcode; a new one by "Criar
        /// " and the description.
        /// </summary>
        public string DocumentTitle => DocumentModel.Id != null
            ? _documentType?.Description + " " + DocumentModel.Barcode
            : "Criar " + _documentType?.Description;

        protected DocumentDetailBaseVM(string documentTypeCode, Guid? documentId)
        {
            _documentTypeCode = documentTypeCode;
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _documentTypeDocumentStatusMappingService = ServiceLocator.GetRequiredService<IDocumentTypeDocumentStatusMappingService>();
            _handlingUnitService = ServiceLocator.GetRequiredService<IHandlingUnitService>();
            _locationService = ServiceLocator.GetRequiredService<ILocationService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
            _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();

            _ = InitializeAsync(documentId);
        }

        /// <summary>
        /// An exception anywhere in loading, such as an unknown type code, a missing terminal or a
        /// missing document, is shown to the user and then the window is asked to close.
        /// </summary>
        private async Task InitializeAsync(Guid? documentId)
        {
            try
            {
                await RefreshData();
                if (documentId == null)
                {
                    PrepareNewDocument();
                }
                else
                {
                    await LoadDocumentAsync(documentId.Value);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro interno", MessageDialogButton.OK, MessageDialogIcon.Information);
                RequestClose?.Invoke();
            }
        }

        /// <summary>Loads the type, its statuses, the series, the stock locations and the UOMs.</summary>
        protected virtual async Task RefreshData()
        {
            var documentTypes = await _documentTypeService.GetAllAsync();
            // First throws if no type has this code.
            _documentType = documentTypes.First(t => t.Code == _documentTypeCode);
            _documentTypeDocumentStatusMappings = await _documentTypeDocumentStatusMappingService.GetAllAsync();

            // Statuses are ordered by SortOrder, and a mapping is kept only if it has its status
            // loaded and CanBeSelected is set.
            var mappings = await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(_documentType.Id!.Value, new[] { "DocumentStatus" });
            DocumentStatuses.Clear();
            foreach (var status in mappings.OrderBy(m => m.SortOrder).Where(m => m.DocumentStatus != null && m.CanBeSelected).Select(m => m.DocumentStatus!))
            {
                DocumentStatuses.Add(status);
            }

            // The session must have a terminal, and that terminal a series; otherwise the Value
            // accesses throw.
            var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
            _terminalSeries = await _seriesService.FindByIdAsync(terminal!.SeriesId!.Value);

            Series.Clear();
            foreach (var series in await _seriesService.GetAllAsync())
            {
                Series.Add(series);
            }

            Locations.Clear();
            // Only locations that hold stock are offered.
            foreach (var location in await _locationService.GetAllAsync(new LocationFilter() { HasStock = true }))
            {
                Locations.Add(location);
            }

            Uoms.Clear();
            foreach (var uom in await _uomService.GetAllAsync())
            {
                Uoms.Add(uom);
            }
        }

        /// <summary>
        /// Takes the type's mapping marked IsInitial and returns the matching instance from
        /// DocumentStatuses. This throws if the type has no initial mapping, or if the initial
        /// status is not selectable and so missing from the list.
        /// </summary>
        private DocumentStatus? GetInitialDocumentStatus()
        {
            var initialMapping = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _documentType?.Id && m.IsInitial);
            return DocumentStatuses.First(ds => ds.Id == initialMapping.DocumentStatusId);
        }

        protected virtual void PrepareNewDocument()
        {
            // The blank document gets today's date, this type, the initial status and, when that
            // series is in the list, the terminal's series.
            DocumentModel = new DocumentModel()
            {
                Date = DateTime.Today,
                DocumentType = _documentType,
                DocumentStatus = GetInitialDocumentStatus(),
                Series = Series.FirstOrDefault(s => s.Id == _terminalSeries?.Id)
            };
            // Handling units of the previous document are dropped, along with the closed state.
            HandlingUnits.Clear();
            IsClosed = false;
        }

        /// <summary>
        /// These are the navigation paths loaded with a document. Subclasses append their own, as
        /// DocumentDFDetailVM does with Supplier.
        /// </summary>
        protected virtual string[] DocumentIncludes =>
        [
            "DocumentType",
            "DocumentStatus",
            "DestinationLocation",
            "OriginLocation",
            "DocumentLines",
            "DocumentLines.Product",
            "DocumentLines.Product.ProductType",
            "DocumentLines.Product.StockTrackingType",
            "DocumentLines.UOM",
            "DocumentLines.DocumentLineAllocations",
            "DocumentLines.DocumentLineAllocations.Product",
            "DocumentLines.DocumentLineAllocations.Lot",
            "DocumentLines.DocumentLineAllocations.OriginLocation",
            "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit",
            "DocumentLines.DocumentLineAllocations.UOM"
        ];

        protected virtual async Task LoadDocumentAsync(Guid documentId)
        {
            Document? document = await _documentService.FindByIdAsync(documentId, DocumentIncludes);
            if (document == null)
            {
                throw new Exception("Documento não encontrado");
            }

            // The header from the server is wrapped in a new model, which replaces the previous
            // one and its selection state.
            DocumentModel = new DocumentModel(document);
            // The bound lists hold their own instances; the selectors need those.
            DocumentModel.DocumentStatus = DocumentStatuses.FirstOrDefault(ds => ds.Id == DocumentModel.DocumentStatusId);
            // Series becomes null when the document's series is not in the list. The locations
            // fall back to the loaded instances because Locations holds only locations with stock.
            DocumentModel.Series = Series.FirstOrDefault(s => s.Id == DocumentModel.SeriesId);
            DocumentModel.OriginLocation = Locations.FirstOrDefault(l => l.Id == DocumentModel.OriginLocationId) ?? DocumentModel.OriginLocation;
            DocumentModel.DestinationLocation = Locations.FirstOrDefault(l => l.Id == DocumentModel.DestinationLocationId) ?? DocumentModel.DestinationLocation;

            // Collects the destination handling unit of every allocation on every line, treating
            // missing line or allocation lists as empty. These units become the list the line
            // dialog starts from.
            var handlingUnitIds = (document.DocumentLines ?? new List<DocumentLine>())
                .SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>())
                .Where(dla => dla.DestinationHandlingUnitId != null)
                .Select(dla => dla.DestinationHandlingUnitId!.Value)
                .ToList();
            HandlingUnits.Clear();
            foreach (var handlingUnit in await _handlingUnitService.GetByIdsAsync(handlingUnitIds))
            {
                HandlingUnits.Add(handlingUnit);
            }

            // The type must have a mapping for the document's status; First throws otherwise.
            IsClosed = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _documentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId).IsFinal;
        }

        /// <summary>
        /// The view calls this overload, which applies to the selected line.
        /// </summary>
        public Task<bool> OnReferenceLostFocus() => OnReferenceLostFocus(SelectedLine);

        /// <summary>
        /// An empty reference opens the product search; otherwise the product is looked up by its
        /// reference. False when there is no line or the reference names no product.
        /// </summary>
        protected async Task<bool> OnReferenceLostFocus(DocumentLineModel? documentLine)
        {
            if (documentLine == null) return false;

            // An empty reference opens the product search instead of a lookup. Closing the search
            // without a choice still returns true, and the line keeps what it had.
            if (string.IsNullOrWhiteSpace(documentLine.ProductReference))
            {
                var productSearchWindow = new ProductSearchWindow();
                if (productSearchWindow.ShowDialog() != true || productSearchWindow.Result == null)
                {
                    return true;
                }
                await LoadProductAsync(documentLine, productSearchWindow.Result.Id!.Value);
                return true;
            }

            // If the reference still names the line's current product, nothing is reloaded and the
            // allocations are kept.
            if (documentLine.ProductReference == (documentLine.Product?.Reference ?? ""))
            {
                return true;
            }

            Product? product = await _productService.FindByReferenceAsync(documentLine.ProductReference, [nameof(Product.UOM)]);
            if (product == null)
            {
                // False means the reference names no product. The line is left unchanged.
                return false;
            }

            await LoadProductAsync(documentLine, product.Id!.Value);
            return true;
        }

        /// <summary>
        /// The product is reloaded with the related data the line needs. The line's allocations are
        /// cleared because they belonged to the previous product.
        /// </summary>
        protected async Task LoadProductAsync(DocumentLineModel documentLine, Guid productId)
        {
            string[] includes = { nameof(Product.EggProductionSystem), nameof(Product.UOM), nameof(Product.ProductType), nameof(Product.StockTrackingType) };
            documentLine.Product = await _productService.FindByIdAsync(productId, includes);
            documentLine.DocumentLineAllocations.Clear();
        }

        public async Task<bool> OnEndOfLine()
        {
            await AddLine();
            return true;
        }

        [RelayCommand]
        public async Task AddLine()
        {
            // A new line starts blank and becomes the selection. Save drops it if it still has no
            // product and no description.
            var documentLine = new DocumentLineModel();
            DocumentModel.DocumentLines.Add(documentLine);
            SelectedLine = documentLine;
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanRemoveLine))]
        public void RemoveLine()
        {
            if (SelectedLine == null) return;
            // After removal, the selection moves to the line now at the same index, or to the new
            // last line. Removing the third of three lines gives min(2, 1) = 1, so the new last
            // line is selected. When no line remains, the index is -1 and the selection is left as
            // is.
            var index = DocumentModel.DocumentLines.IndexOf(SelectedLine);
            DocumentModel.DocumentLines.Remove(SelectedLine);
            index = Math.Min(index, DocumentModel.DocumentLines.Count - 1);
            if (index >= 0)
            {
                SelectedLine = DocumentModel.DocumentLines[index];
            }
        }

        private bool CanRemoveLine() => SelectedLine != null;

        /// <summary>
        /// Opens the line's allocations on a clone, as the GR detail does; the edited line replaces
        /// the old one at the same index after OK.
        /// </summary>
        [RelayCommand]
        public void LineDetails(DocumentLineModel? selectedLineModel)
        {
            // Allocations can only be edited on a line that has a product, in a document that has
            // a series.
            if (selectedLineModel?.Product == null || DocumentModel.Series == null) return;

            var initialState = selectedLineModel.GetDocumentLine().GetClone();
            // The dialog gets a copy of HandlingUnits. After OK, any unit in that copy that
            // HandlingUnits lacks is added, so units created in the dialog stay available to other
            // lines.
            var handlingUnits = HandlingUnits.ToList();
            var dialog = new DocumentLineDetailDialog(_documentType!.OperationType, IsClosed, DocumentModel.Series, initialState, handlingUnits,
                DocumentModel.LayDate, DocumentModel.OriginLocation?.EggProducerCode, DocumentModel.OriginLocation);
            dialog.Owner = Window;
            // If the dialog is cancelled or returns no result, the original line is untouched.
            if (dialog.ShowDialog() != true || dialog.Result == null) return;

            var index = DocumentModel.DocumentLines.IndexOf(selectedLineModel);
            // The line is looked up again by instance after the dialog closes. If it has left the
            // list in the meantime, the result is dropped.
            if (index < 0) return;

            foreach (var handlingUnit in handlingUnits.Where(hu => !HandlingUnits.Contains(hu)))
            {
                HandlingUnits.Add(handlingUnit);
            }
            // The edited line replaces the old one at the same position.
            DocumentModel.DocumentLines.RemoveAt(index);
            DocumentModel.DocumentLines.Insert(index, new DocumentLineModel(dialog.Result));
        }

        /// <summary>Sets what the header holds outside DocumentModel (the EX customer, the OP product).</summary>
        protected virtual void BeforeSave(Document document) { }

        [RelayCommand]
        public async Task Save()
        {
            // Before saving, an allocation with no origin takes the header's origin, and every
            // allocation takes the header's destination even if it already had one.
            foreach (var documentLine in DocumentModel.DocumentLines)
            {
                foreach (var allocation in documentLine.DocumentLineAllocations)
                {
                    allocation.OriginLocation ??= DocumentModel.OriginLocation!;
                    allocation.DestinationLocation = DocumentModel.DestinationLocation!;
                }
            }

            Document document = DocumentModel.GetDocument();
            // Blank rows are dropped; text lines ("Referente ao documento ...") stay.
            document.DocumentLines = document.DocumentLines!.Where(dl => dl.Product != null || !string.IsNullOrEmpty(dl.Description)).ToList();
            // BeforeSave runs after blank rows are dropped and before validation, so the
            // subclass's header fields are validated too.
            BeforeSave(document);

            // If validation fails, only the validator's Reason is shown and nothing is sent.
            var validationResult = _documentValidator.Validate(document);
            if (!validationResult.IsValid)
            {
                _messageDialogManager.Show(validationResult.Reason, "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            // The message is chosen before saving because a new document comes back with an Id.
            string message = document.Id == null ? "Registo Criado!" : "Registo Atualizado!";
            try
            {
                document = await _documentService.SaveDocumentAsync(document);
                // The saved document is reloaded so the model carries the stored values and
                // status, and IsClosed is recomputed.
                await LoadDocumentAsync(document.Id!.Value);
                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Success);
            }
            catch (Exception ex)
            {
                var messageBuilder = new StringBuilder();
                // Each exception in the inner chain adds one line. For example, a wrapper with one
                // inner exception shows two messages.
                for (Exception? e = ex; e != null; e = e.InnerException)
                {
                    messageBuilder.AppendLine(e.Message);
                }
                _messageDialogManager.Show("Erro: " + messageBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New() => PrepareNewDocument();

        private bool CanDuplicate() => DocumentModel.Id != null;

        /// <summary>
        /// The copy keeps the header and the line products and quantities. Ids and allocations are
        /// removed, and it gets today's date and the initial status. With a null Id it is in create
        /// mode, so saving it makes a new document.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            Document document = DocumentModel.GetDocument();
            document.Id = null;
            foreach (var documentLine in document.DocumentLines ?? new List<DocumentLine>())
            {
                documentLine.Id = null;
                documentLine.DocumentLineAllocations = new List<DocumentLineAllocation>();
            }
            DocumentModel = new DocumentModel(document)
            {
                Date = DateTime.Today,
                DocumentStatus = GetInitialDocumentStatus()
            };
            IsClosed = false;
        }

        private bool CanDelete() => DocumentModel.Id != null;

        /// <summary>
        /// Delete marks the document "canceled" after the user confirms, then shows a blank
        /// document. If that fails, an error is shown and the document stays loaded.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            if (DocumentModel.Id == null) return;
            if (_messageDialogManager.Show("Tem a certeza que quer cancelar este documento?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Warning) != MessageDialogResult.Yes)
            {
                return;
            }
            try
            {
                await _documentService.SetDocumentStatusAsync(DocumentModel.Id.Value, "canceled");
                PrepareNewDocument();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao cancelar documento: " + ex.Message, "Cancelar Documento", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// Nothing happens when there is no further record or the found record is already open.
        /// </summary>
        private async Task Open(Document? document)
        {
            if (document == null || document.Id == DocumentModel.Id) return;
            await LoadDocumentAsync(document.Id!.Value);
        }

        /// <summary>
        /// First and Last need only a type and a series. Previous and Next also need a saved
        /// document to step from.
        /// </summary>
        [RelayCommand]
        private async Task First()
        {
            if (_documentType == null || DocumentModel.Series == null) return;
            await Open(await _documentService.GetFirstAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value));
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (_documentType == null || DocumentModel.Series == null || DocumentModel.Id == null) return;
            await Open(await _documentService.GetPreviousAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id.Value));
        }

        [RelayCommand]
        private async Task Next()
        {
            if (_documentType == null || DocumentModel.Series == null || DocumentModel.Id == null) return;
            await Open(await _documentService.GetNextAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id.Value));
        }

        [RelayCommand]
        private async Task Last()
        {
            if (_documentType == null || DocumentModel.Series == null) return;
            await Open(await _documentService.GetLastAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value));
        }

        /// <summary>
        /// Closes the window without saving anything.
        /// </summary>
        [RelayCommand]
        public void Cancel() => RequestClose?.Invoke();
    }
}
