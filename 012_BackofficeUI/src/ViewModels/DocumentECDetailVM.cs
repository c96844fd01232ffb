/*
 * Runs a detail screen for documents of the type whose code is "EC". It can create, edit, save,
 * confirm, cancel, duplicate and step through these documents. The constructor resolves services,
 * registers a product-update handler and starts InitializeAsync without awaiting it.
 * InitializeAsync loads reference data first: the EC type, status mappings, selectable statuses,
 * the terminal's series, the series list and the UOMs. Only then does it prepare a blank document
 * or load a stored one, because both paths read that data. Every path that replaces DocumentModel
 * takes IsClosed and AllowEdit from the mapping of the current status, then subscribes to the
 * model's changes to set HasChanges, which gates Save.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Common;
using Shared.Common.Validators;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Text;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentECDetailVM : ObservableValidator
    {
        /// <summary>
        /// Every service is resolved through the service locator in the constructor, not passed in.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;
        private readonly SessionManager _sessionManager;
        private readonly IDocumentService _documentService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IUOMService _uomService;
        private readonly ISeriesService _seriesService;
        private readonly ITerminalService _terminalService;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Set by RefreshData. Status mapping lookups and record navigation are all filtered by its
        /// Id.
        /// </summary>
        private DocumentType _ecDocumentType;

        /// <summary>
        /// Loaded by RefreshTerminal from the session's terminal. Its series becomes the default
        /// Series of a new document.
        /// </summary>
        private Terminal _terminal;

        private Series _terminalSeries;

        /// <summary>
        /// Changing the selection re-evaluates whether RemoveLine can run.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveLineCommand))]
        public DocumentLineModel selectedLine;

        /// <summary>
        /// Copied from the IsFinal flag of the mapping for the current document's status.
        /// </summary>
        [ObservableProperty]
        private bool isClosed;

        /// <summary>
        /// Copied from the AllowEdit flag of the same status mapping that sets IsClosed.
        /// </summary>
        [ObservableProperty]
        private bool allowEdit;

        /// <summary>
        /// DocumentModel_PropertyChanged sets this to true. CanSave returns it, so it alone enables
        /// SaveCommand.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
        private bool hasChanges;

        /// <summary>
        /// Raised by Cancel and by a failed initialization. The constructor also hooks it so the
        /// product-update handler goes quiet.
        /// </summary>
        public event Action RequestClose;

        /// <summary>
        /// A stored document shows the type description followed by its barcode. A new one shows a
        /// create caption. If the type is null, the description part is empty.
        /// </summary>
        public string DocumentTitle
        {
            get
            {
                if (DocumentModel.Id.HasValue)
                {
                    return _ecDocumentType?.Description + " " + DocumentModel.Barcode;
                }
                return $"Criar {_ecDocumentType?.Description}";
            }
        }

        /// <summary>
        /// The production date stays editable unless the status code is "finished". A document with
        /// no status counts as editable.
        /// </summary>
        public bool IsProductionDateEnabled => DocumentModel.DocumentStatus?.Code != "finished";

        /// <summary>
        /// No attribute ties this to DocumentModel, so each method that replaces the model raises
        /// its change by hand.
        /// </summary>
        public bool IsConfirmButtonVisible
        {
            get
            {
                return DocumentModel.DocumentStatus?.Code == "open" || DocumentModel.DocumentStatus?.Code == "draft";
            }
        }

        private readonly DocumentValidator _documentValidator = new DocumentValidator();

        /// <summary>
        /// Holds the mappings for every document type, loaded once by RefreshData. Lookups filter
        /// them by _ecDocumentType.Id, and each First call on them throws if the status has no
        /// mapping.
        /// </summary>
        private List<DocumentTypeDocumentStatusMapping> _documentTypeDocumentStatusMappings = new List<DocumentTypeDocumentStatusMapping>();

        /// <summary>
        /// Assigning a new model refreshes the Duplicate and Delete commands and the dependent
        /// display properties. Changing fields on the existing model does not raise these.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        [NotifyPropertyChangedFor(nameof(IsEditMode))]
        [NotifyPropertyChangedFor(nameof(DocumentTitle))]
        [NotifyPropertyChangedFor(nameof(DocumentTitleColor))]
        [NotifyPropertyChangedFor(nameof(IsProductionDateEnabled))]
        private DocumentModel documentModel = new DocumentModel();

        /// <summary>A stored document is being edited (as CanDuplicate and CanDelete read it).</summary>
        public bool IsEditMode => DocumentModel.Id != null;
        /// <summary>
        /// Only a document that has already been stored can be duplicated.
        /// </summary>
        private bool CanDuplicate() => DocumentModel.Id != null;

        /// <summary>
        /// Holds the statuses offered for selection, in mapping SortOrder. LoadDocumentAsync may
        /// append a status that is not selectable, so a loaded document's status still appears.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DocumentStatus> documentStatuses = new ObservableCollection<DocumentStatus>();

        [ObservableProperty]
        public List<UOM> uoms = new List<UOM>();

        /// <summary>
        /// RefreshSeries refills this list in place and then assigns a copy. Only the assignment
        /// goes through the generated setter, so only it raises PropertyChanged.
        /// </summary>
        [ObservableProperty]
        public List<Series> series = new List<Series>();

        /// <summary>
        /// This is a plain property that raises no change notification of its own.
        /// </summary>
        public string DocumentTitleColor { get; set; } = "#000000";

        /// <summary>
        /// A null documentId opens a blank new document. Any other value loads the stored document
        /// with that Id.
        /// </summary>
        public DocumentECDetailVM(Guid? documentId = null)
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentStatusService = ServiceLocator.GetRequiredService<IDocumentStatusService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _documentTypeDocumentStatusMappingService = ServiceLocator.GetRequiredService<IDocumentTypeDocumentStatusMappingService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();
            _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
            _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            // The handler holds the view model only weakly and does nothing once it has asked to
            // close.
            var weakSelf = new WeakReference<DocumentECDetailVM>(this);
            var closed = false;
            RequestClose += () => closed = true;
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Product>>((evt) =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    // Called without awaiting. Every Product update reloads the products of all
                    // lines, whichever product the event was about.
                    self.RefreshLines();
                }
            });

            // The call is not awaited, so the constructor returns before any data arrives. Errors
            // are handled inside InitializeAsync, not by whoever constructs this view model.
            InitializeAsync(documentId);
        }

        /// <summary>
        /// Any exception is shown in a dialog and then RequestClose is raised. Examples are a
        /// missing "EC" type, a missing terminal series or an unknown document Id.
        /// </summary>
        protected async Task InitializeAsync(Guid? documentId)
        {
            try
            {
                await RefreshData();

                if (!documentId.HasValue)
                {
                    PrepareNewDocument();
                    return;
                }

                await LoadDocumentAsync(documentId.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message,
                    "Erro interno",
                    MessageDialogButton.Ok,
                    MessageDialogIcon.Info);
                RequestClose?.Invoke();
            }
        }

        /// <summary>
        /// The order matters. The EC type must be set before RefreshDocumentStatuses reads its Id.
        /// Series and UOMs do not depend on each other, so they load concurrently.
        /// </summary>
        protected async Task RefreshData()
        {
            var documentTypes = await _documentTypeService.GetAllAsync();
            // First throws when no type has code "EC". InitializeAsync catches and reports it.
            _ecDocumentType = documentTypes.First(t => t.Code == "EC");

            _documentTypeDocumentStatusMappings = await _documentTypeDocumentStatusMappingService.GetAllAsync();

            await RefreshDocumentStatuses();
            await RefreshTerminal();

            await Task.WhenAll(
                RefreshSeries(),
                RefreshUOMs()
            );
        }

        /// <summary>
        /// Keeps only mappings that came back with their status and are marked CanBeSelected,
        /// ordered by SortOrder. For example, mappings with SortOrder 2, 1 and 3, where 3 is not
        /// selectable, yield the statuses for 1 and then 2.
        /// </summary>
        protected async Task RefreshDocumentStatuses()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                List<String> includes = new List<String> { nameof(DocumentStatus) };

                // The include list makes each mapping carry its DocumentStatus. The Where below
                // drops any mapping whose status is null.
                var mappings = await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(_ecDocumentType.Id.Value, includes.ToArray());
                var statuses = mappings
                    .OrderBy(dsm => dsm.SortOrder)
                    .Where(dsm => dsm.DocumentStatus != null && dsm.CanBeSelected)
                    .Select(dsm => dsm.DocumentStatus)
                    .ToList();

                DocumentStatuses.Clear();
                foreach (var status in statuses)
                {
                    DocumentStatuses.Add(status);
                }
            });
        }

        protected async Task RefreshTerminal()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Needs a terminal Id on the session and a series Id on the terminal. Calling
                // .Value on either when it is empty throws.
                var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId.Value);
                _terminal = terminal;

                var terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId.Value);
                _terminalSeries = terminalSeries;
            });
        }

        /// <summary>
        /// Replaces each line's Product with a fresh copy that includes UOM, type and packagings.
        /// It runs one query per line, one after another, and skips lines with no product.
        /// </summary>
        protected async Task RefreshLines()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                foreach (var poLine in DocumentModel.DocumentLines)
                {
                    if (poLine.Product != null)
                    {
                        poLine.Product = await _productService.FindByIdAsync(poLine.Product.Id.Value, new[] { nameof(Product.UOM), nameof(Product.ProductType), nameof(Product.ProductPackagings) });
                    }
                }
            });
        }

        protected async Task RefreshUOMs()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var uoms = await _uomService.GetAllAsync();

                Uoms.Clear();
                foreach (var uom in uoms)
                {
                    Uoms.Add(uom);
                }
            });
        }

        /// <summary>
        /// Remembers the selected series Id, clears the selection, refills the list, then selects
        /// the instance with that Id from the new list. The selection then refers to an item that
        /// is really in the bound list. If the Id no longer exists, Series stays null.
        /// </summary>
        protected async Task RefreshSeries()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var series = await _seriesService.GetAllAsync();
                var selectedSeriesId = DocumentModel.Series?.Id;

                DocumentModel.Series = null;

                Series.Clear();
                foreach (var serie in series)
                {
                    Series.Add(serie);
                }
                // Assigning a new list instance raises PropertyChanged for Series. The in-place
                // Clear and Add calls above do not.
                Series = new List<Series>(Series);

                if (selectedSeriesId.HasValue)
                {
                    DocumentModel.Series = Series.FirstOrDefault(s => s.Id == selectedSeriesId);
                }
            });
        }

        /// <summary>
        /// Finds the EC mapping flagged IsInitial and returns the status instance with that Id from
        /// DocumentStatuses. It throws if there is no initial mapping, or if that status is missing
        /// from the selectable list.
        /// </summary>
        private DocumentStatus GetInitialDocumentStatus()
        {
            var initialDocumentStatusMapping = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _ecDocumentType?.Id && m.IsInitial);

            return DocumentStatuses.First(ds => ds.Id == initialDocumentStatusMapping.DocumentStatusId);
        }

        /// <summary>
        /// Starts a blank document dated today with the initial status. Its series is the
        /// terminal's series as found in Series, or null if that series is absent.
        /// </summary>
        private void PrepareNewDocument()
        {
            DocumentModel = new DocumentModel
            {
                Date = DateTime.Today,
                DocumentType = _ecDocumentType,
                DocumentStatus = GetInitialDocumentStatus(),
                Series = Series.FirstOrDefault(s => s.Id == _terminalSeries.Id)
            };

            // IsClosed and AllowEdit come from the mapping of the status just assigned. First
            // throws if that status has no EC mapping.
            var currentDocumentStatusMappingType = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _ecDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);
            IsClosed = currentDocumentStatusMappingType.IsFinal;
            AllowEdit = currentDocumentStatusMappingType.AllowEdit;

            RefreshDocumentTitleColor();

            OnPropertyChanged(nameof(IsConfirmButtonVisible));

            // Subscribing only after the initializer means the starting values above do not count
            // as changes.
            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Clears the Ids of the document and of every line, so Save creates new records, and gives
        /// each line an empty allocation list. Lines, series and other fields stay as they were.
        /// Date and status restart as for a new document.
        /// </summary>
        private void DuplicateDocument()
        {
            var document = DocumentModel.GetDocument();
            document.Id = null;

            // A null line collection is treated as empty.
            foreach (var line in document.DocumentLines ?? [])
            {
                line.Id = null;
                line.DocumentLineAllocations = new List<DocumentLineAllocation>();
            }

            DocumentModel = new DocumentModel(document);
            // These assignments happen before the subscription at the end, so they do not set
            // HasChanges.
            DocumentModel.Date = DateTime.Today;
            DocumentModel.DocumentStatus = GetInitialDocumentStatus();

            var currentDocumentStatusMappingType = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _ecDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);
            IsClosed = currentDocumentStatusMappingType.IsFinal;
            AllowEdit = currentDocumentStatusMappingType.AllowEdit;

            OnPropertyChanged(nameof(IsConfirmButtonVisible));

            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        public async Task LoadDocumentAsync(Guid documentId)
        {
            // The dotted paths load nested data with the document. Each line comes with its
            // product, that product's type and packagings, its UOM and its packaging.
            List<string> includes
                = new List<string>
                {
                    nameof(DocumentType),
                    nameof(DocumentStatus),
                    nameof(Customer),
                    nameof(Document.DocumentLines),
                    nameof(Document.DocumentLines) + "." + nameof(Product),
                    nameof(Document.DocumentLines) + "." + nameof(Product) + "." + nameof(Product.ProductType),
                    nameof(Document.DocumentLines) + "." + nameof(Product) + "." + nameof(Product.ProductPackagings),
                    nameof(Document.DocumentLines) + "." + nameof(UOM),
                    nameof(Document.DocumentLines) + "." + nameof(ProductPackaging)
                };

            Document document = await _documentService.FindByIdAsync(documentId, includes.ToArray());

            if (document == null)
            {
                throw new Exception("Documento não encontrado");
            }

            // A document whose line collection came back null is rejected. An empty list is
            // accepted.
            if (document.DocumentLines == null)
            {
                throw new Exception("Documento sem linhas");
            }

            DocumentModel = new DocumentModel(document);

            // The loaded status is replaced by the same-Id instance from DocumentStatuses, so a
            // bound selector matches it by reference. A status not in the list is appended
            // instead, so it still shows.
            if (DocumentModel.DocumentStatus != null)
            {
                var listDocumentStatus = DocumentStatuses.FirstOrDefault(ds => ds.Id == DocumentModel.DocumentStatusId);
                if (listDocumentStatus == null)
                {
                    DocumentStatuses.Add(DocumentModel.DocumentStatus);
                }
                else
                {
                    DocumentModel.DocumentStatus = listDocumentStatus;

                }
            }

            // The series is resolved from SeriesId against the loaded list. It is null if that Id
            // is not in the list.
            DocumentModel.Series = Series.FirstOrDefault(s => s.Id == DocumentModel.SeriesId);

            // Throws if the loaded status, or a null status, has no EC mapping. Save and
            // navigation then fail inside their callers.
            var currentDocumentStatusMappingType = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _ecDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);
            IsClosed = currentDocumentStatusMappingType.IsFinal;
            AllowEdit = currentDocumentStatusMappingType.AllowEdit;

            OnPropertyChanged(nameof(IsConfirmButtonVisible));

            DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Any property change raised by the model sets HasChanges, whichever property it was.
        /// </summary>
        private void DocumentModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// A new document, or one with no status, gets a black title. In every other case the color
        /// is left as it was.
        /// </summary>
        private void RefreshDocumentTitleColor()
        {
            if (!DocumentModel.Id.HasValue || DocumentModel.DocumentStatus == null)
            {
                DocumentTitleColor = "#000000";
                return;
            }
        }

        /// <summary>
        /// Resolves the selected line's product from its typed reference. It returns false, leaving
        /// the line unchanged, when there is no line, the search dialog is cancelled or the
        /// reference is unknown.
        /// </summary>
        public async Task<bool> OnReferenceLostFocus()
        {
            if (SelectedLine == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(SelectedLine.ProductReference))
            {
                // A blank reference opens the product search dialog modally. The product the user
                // picks is loaded into the line.
                var productSearchWindow = new Backoffice.UI.Views.ProductSearchWindow(null, null);

                bool? result = productSearchWindow.ShowDialog();
                if (result != true || productSearchWindow.Result == null)
                {
                    return false;
                }

                await LoadProduct(SelectedLine, productSearchWindow.Result.Id.Value);
                return true;
            }

            // If the reference equals the current product's reference, for example "A1" on a line
            // already holding product "A1", it returns true without querying.
            if (SelectedLine.ProductReference == SelectedLine.Product?.Reference)
            {
                return true;
            }

            var product = await _productService.FindByReferenceAsync(SelectedLine.ProductReference);
            if (product == null)
            {
                return false;
            }

            await LoadProduct(SelectedLine, product.Id.Value);

            return true;
        }

        /// <summary>
        /// Fetches the product with the same UOM, type and packaging data as RefreshLines and
        /// assigns it to the line.
        /// </summary>
        protected async Task LoadProduct(DocumentLineModel documentLine, Guid productId)
        {
            List<String> includes = new List<String> { nameof(Product.UOM), nameof(Product.ProductType), nameof(Product.ProductPackagings) };

            var product = await _productService.FindByIdAsync(productId, includes.ToArray());

            documentLine.Product = product;
        }

        /// <summary>
        /// Always appends a new line and returns true, for the view to act on after the last cell.
        /// </summary>
        public async Task<bool> OnEndOfLine()
        {
            await AddLine();
            return true;
        }

        /// <summary>
        /// Appends an empty line and selects it. A line still without a product is dropped when the
        /// document is saved.
        /// </summary>
        [RelayCommand]
        public async Task AddLine()
        {
            var poLine = new DocumentLineModel();

            DocumentModel.DocumentLines.Add(poLine);

            SelectedLine = poLine;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Removes the selected line and selects the line that moved into its place. If the last
        /// line was removed, it selects the new last line.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanRemoveLine))]
        public async Task RemoveLine()
        {
            if (SelectedLine == null)
            {
                return;
            }

            int currentIndex = DocumentModel.DocumentLines.IndexOf(SelectedLine);

            DocumentModel.DocumentLines.Remove(SelectedLine);

            // Removing the only line returns here, without choosing a new selection.
            if (DocumentModel.DocumentLines.Count == 0)
            {
                return;
            }

            // For example, with 3 lines and index 2 removed, 2 remain and Math.Min(2, 1) selects
            // index 1.
            int newIndex = Math.Min(currentIndex, DocumentModel.DocumentLines.Count - 1);

            SelectedLine = DocumentModel.DocumentLines[newIndex];

            await Task.CompletedTask;
        }

        private bool CanRemoveLine()
        {
            return SelectedLine != null;
        }

        [RelayCommand]
        public async Task GridDoubleClick(DocumentLine selectedLine)
        {
            await Task.CompletedTask;
        }

        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke();
        }

        /// <summary>
        /// On failure, shows the validator's reason in an error dialog and returns false.
        /// </summary>
        protected bool Validate(Document document)
        {
            ValidationResult result = _documentValidator.Validate(document);

            if (!result.IsValid)
            {
                _messageDialogManager.Show(result.Reason,
                    "Erro Validação",
                    MessageDialogButton.Ok,
                    MessageDialogIcon.Error);

               return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a document from the model, drops lines with no product, applies the optional new
        /// status and validates. It then saves and reloads the stored document, so the Id, status
        /// flags and commands reflect what was saved.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSave))]
        public async Task Save(DocumentStatus? newDocumentStatus = null)
        {
            Document document = DocumentModel.GetDocument();
            document.DocumentLines = document.DocumentLines.Where(dl => dl.Product != null).ToList();

            if (newDocumentStatus != null)
            {
                document.DocumentStatus = newDocumentStatus;
                // The status object and its Id are set together so both describe the new status.
                document.DocumentStatusId = newDocumentStatus.Id;
            }
            if (!Validate(document))
            {
                return;
            }

            // The message is chosen before saving, because a new document only gets its Id from
            // the save.
            string successMessage = document.Id == null ? "Registo Criado!" : "Registo Atualizado!";

            try
            {
                document = await _documentService.SaveDocumentAsync(document);

                await LoadDocumentAsync(document.Id.Value);

                _messageDialogManager.Show(successMessage,
                    "Successo",
                    MessageDialogButton.Ok,
                    MessageDialogIcon.Success);
            }
            catch (Exception ex)
            {
                // Joins the messages of the whole inner-exception chain, one per line. For
                // example, an outer message is followed by the message of its inner cause.
                StringBuilder sbMessage = new StringBuilder();

                while (ex != null)
                {
                    sbMessage.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show("Erro: " + sbMessage?.ToString(),
                    "Erro",
                    MessageDialogButton.Ok,
                    MessageDialogIcon.Error);
            }
        }

        protected bool CanSave()
        {
            return HasChanges;
        }

        /// <summary>
        /// Saves with the selectable status whose code is "confirmed". First throws if no such
        /// status is offered.
        /// </summary>
        [RelayCommand]
        public async Task SaveAndConfirm()
        {
            var confirmStatus = DocumentStatuses.First(ds => ds.Code == "confirmed");

            await Save(confirmStatus);
        }

        /// <summary>
        /// Discards the current model and starts a new blank document.
        /// </summary>
        [RelayCommand]
        private void New()
        {
            PrepareNewDocument();
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateDocument();
        }

        /// <summary>
        /// Does not remove the record. After a yes/no confirmation it sets the status to "canceled"
        /// and reloads, so CanDelete becomes false.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            if (DocumentModel.Id == null)
            {
                return;
            }

            var result = _messageDialogManager.Show("Tem a certeza que quer cancelar este documento?",
               "Confirmação",
               MessageDialogButton.YesNo,
               MessageDialogIcon.Question);

            if (result != MessageDialogResult.Yes)
            {
                return;
            }
            try
            {
                await _documentService.SetDocumentStatusAsync(DocumentModel.Id.Value, "canceled");

                await LoadDocumentAsync(DocumentModel.Id.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao cancelar documento: " + ex.Message, "Cancelar Documento",
                    MessageDialogButton.Ok,
                    MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// Only a stored document that is not already canceled can be canceled.
        /// </summary>
        protected bool CanDelete()
        {
            if (DocumentModel.Id == null)
            {
                return false;
            }

            if (DocumentModel.DocumentStatus?.Code == "canceled")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Navigation stays within the EC type and the current series. First and Last need a series
        /// but not a stored document.
        /// </summary>
        [RelayCommand]
        private async Task First()
        {
            if (_ecDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            var firstDocument = await _documentService.GetFirstAsync(_ecDocumentType.Id.Value, DocumentModel.Series.Id.Value, null, null);
            // No reload happens when the result is the document already shown.
            if (firstDocument == null || firstDocument.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(firstDocument.Id.Value);
        }

        /// <summary>
        /// Next and Previous step from the current document's Id, so they need a stored document.
        /// </summary>
        [RelayCommand]
        private async Task Next()
        {
            if (DocumentModel.Id == null)
            {
                return;
            }

            if (_ecDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            var nextDocument = await _documentService.GetNextAsync(_ecDocumentType.Id.Value, DocumentModel.Series.Id.Value, DocumentModel.Id.Value, null, null);
            if (nextDocument == null || nextDocument.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(nextDocument.Id.Value);
        }

        /// <summary>
        /// Mirrors Next, going toward earlier documents in the same type and series.
        /// </summary>
        [RelayCommand]
        private async Task Previous()
        {
            if (DocumentModel.Id == null)
            {
                return;
            }

            if (_ecDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            var previousDocument = await _documentService.GetPreviousAsync(_ecDocumentType.Id.Value, DocumentModel.Series.Id.Value, DocumentModel.Id.Value, null, null);
            if (previousDocument == null || previousDocument.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(previousDocument.Id.Value);
        }

        /// <summary>
        /// Mirrors First, jumping to the other end of the same type and series.
        /// </summary>
        [RelayCommand]
        private async Task Last()
        {
            if (_ecDocumentType == null || DocumentModel.Series == null)
            {
                return;
            }

            var lastDocument = await _documentService.GetLastAsync(_ecDocumentType.Id.Value, DocumentModel.Series.Id.Value, null, null);
            if (lastDocument == null || lastDocument.Id == DocumentModel.Id)
            {
                return;
            }

            await LoadDocumentAsync(lastDocument.Id.Value);
        }
    }
}
