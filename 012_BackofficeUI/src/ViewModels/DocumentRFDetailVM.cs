/*
 * Backs the editing window for documents of type "RF". It loads reference data and then either a
 * stored document or a fresh one, lets the user pick a supplier and add product lines, and saves,
 * cancels or browses documents within a series. The constructor starts InitializeAsync without
 * awaiting it, and RefreshData must finish first: creating or loading a document needs the RF
 * type, the status mappings, the selectable statuses, the terminal's series and the Series list.
 * Each new or loaded DocumentModel gets a PropertyChanged handler that sets HasChanges, which
 * enables Save. Save, Delete and the navigation commands all end in LoadDocumentAsync, which
 * rebuilds the model and recomputes IsClosed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Common.Validators;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

public partial class DocumentRFDetailVM : ObservableValidator
{
    /// <summary>
    /// Raised by Cancel, and by InitializeAsync when loading fails. The constructor also subscribes
    /// to it to set the flag that silences the product-update handler.
    /// </summary>
    public event Action RequestClose;
    /// <summary>
    /// For a stored document this is the type's description followed by the barcode; for an unsaved
    /// one it is "Criar " plus the description. Before RefreshData has set _rfDocumentType, the
    /// description part is empty.
    /// </summary>
    public string DocumentTitle
    {
        get
        {
            if (DocumentModel.Id.HasValue)
                return $"{_rfDocumentType?.Description} {DocumentModel.Barcode}";
            else
                return $"Criar {_rfDocumentType?.Description}";
        }
    }

    readonly IEntityEventStore _entityEventStore;
    readonly SessionManager _sessionManager;

    readonly IDocumentService _documentService;
    readonly IDocumentStatusService _documentStatusService;
    readonly IDocumentTypeService _documentTypeService;
    readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
    readonly IMessageDialogManager _messageDialogManager;
    readonly IProductService _productService;
    readonly IUOMService _uomService;
    readonly ISeriesService _seriesService;
    readonly ITerminalService _terminalService;

    readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// A null documentId opens a new document, otherwise that document is loaded. Loading is
    /// started but not awaited, so the constructor returns before any data is present.
    /// </summary>
    public DocumentRFDetailVM(Guid? documentId = null)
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

        // When a product is updated elsewhere, each line reloads its product. Lines without a
        // product are skipped. The handler holds the view model only weakly and does nothing once
        // it has asked to close.
        var weakSelf = new WeakReference<DocumentRFDetailVM>(this);
        var closed = false;
        RequestClose += () => closed = true;
        _entityEventStore.RegisterHandler<EntityUpdatedEvent<Product>>((evt) =>
        {
            if (!closed && weakSelf.TryGetTarget(out var self))
            {
                self.RefreshLines();
            }
        });

        // The task is discarded on purpose: InitializeAsync catches its own exceptions, shows
        // them, and asks the window to close.
        _ = InitializeAsync(documentId);
    }

    /// <summary>
    /// Used by Validate before every save.
    /// </summary>
    readonly DocumentValidator _documentValidator = new DocumentValidator();

    DocumentType _rfDocumentType;
    /// <summary>
    /// Holds every type/status mapping, not only those for RF; each lookup filters by
    /// _rfDocumentType's Id.
    /// </summary>
    List<DocumentTypeDocumentStatusMapping> _documentTypeDocumentStatusMappings = new List<DocumentTypeDocumentStatusMapping>();
    /// <summary>
    /// _terminal and _terminalSeries are set by RefreshTerminal; PrepareNewDocument reads
    /// _terminalSeries to preselect a series.
    /// </summary>
    Terminal _terminal;
    Series _terminalSeries;

    /// <summary>
    /// The generated DocumentModel property re-evaluates Duplicate and Delete, and raises
    /// IsEditMode and DocumentTitle, each time a whole new model is assigned. Edits inside the
    /// model reach HasChanges only through DocumentModel_PropertyChanged.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(DuplicateCommand))][NotifyCanExecuteChangedFor(nameof(DeleteCommand))][NotifyPropertyChangedFor(nameof(IsEditMode))][NotifyPropertyChangedFor(nameof(DocumentTitle))] DocumentModel documentModel = new DocumentModel();

    /// <summary>A stored document is being edited (as CanDuplicate and CanDelete read it).</summary>
    public bool IsEditMode => DocumentModel.Id != null;
    private bool CanDuplicate() => DocumentModel.Id != null;
    [ObservableProperty] ObservableCollection<DocumentStatus> documentStatuses = new ObservableCollection<DocumentStatus>();
    /// <summary>
    /// Changing the selection re-evaluates RemoveLine; AddLine and RemoveLine set it to keep the
    /// grid on a meaningful row.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(RemoveLineCommand))] public DocumentLineModel selectedLine;
    [ObservableProperty] public List<Location> locations = new List<Location>();
    [ObservableProperty] public List<UOM> uoms = new List<UOM>();
    [ObservableProperty] public List<Series> series = new List<Series>();
    /// <summary>
    /// Copied from the IsFinal flag of the loaded document's status mapping; it is false for new
    /// and duplicated documents.
    /// </summary>
    [ObservableProperty] bool isClosed;
    /// <summary>
    /// Set by any change in the current model, and re-evaluates Save.
    /// </summary>
    [ObservableProperty][NotifyCanExecuteChangedFor(nameof(SaveCommand))] bool hasChanges;

    /// <summary>
    /// Reference data is loaded before the document because both PrepareNewDocument and
    /// LoadDocumentAsync look up items in the lists it fills.
    /// </summary>
    protected async Task InitializeAsync(Guid? documentId)
    {
        try
        {
            await RefreshData();

            if (!documentId.HasValue)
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
            _messageDialogManager.Show(ex.Message, "Erro interno");
            RequestClose?.Invoke();
        }
    }

    /// <summary>
    /// The order matters. _rfDocumentType must exist before RefreshDocumentStatuses uses its Id,
    /// and the terminal's series must be known before a new document is prepared. If no type has
    /// code "RF", First throws, and InitializeAsync reports the error. Series and UOMs do not
    /// depend on each other, so they load in parallel.
    /// </summary>
    protected async Task RefreshData()
    {
        List<DocumentType> allDocumentTypes = await _documentTypeService.GetAllAsync();
        _rfDocumentType = allDocumentTypes.First(t => t.Code == "RF");
        _documentTypeDocumentStatusMappings = await _documentTypeDocumentStatusMappingService.GetAllAsync();

        await RefreshDocumentStatuses();
        await RefreshTerminal();
        await Task.WhenAll(
            RefreshSeries(),
            RefreshUOMs()
        );
    }

    /// <summary>
    /// Keeps only the RF mappings that have a status and CanBeSelected, ordered by SortOrder. The
    /// same collection instance is cleared and refilled, so bindings to DocumentStatuses stay
    /// attached.
    /// </summary>
    protected async Task RefreshDocumentStatuses()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            List<DocumentStatus> stateDocumentStatuses = (await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(_rfDocumentType!.Id!.Value, ["DocumentStatus"]))
                            .OrderBy(dsm => dsm.SortOrder)
                            .Where(dsm => dsm.DocumentStatus != null && dsm.CanBeSelected)
                            .Select(dsm => dsm.DocumentStatus!)
                            .ToList();

            DocumentStatuses.Clear();
            foreach (DocumentStatus documentStatus in stateDocumentStatuses)
            {
                DocumentStatuses.Add(documentStatus);
            }
        });
    }

    protected async Task RefreshTerminal()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // Both Value reads throw if the session has no terminal or the terminal has no series;
            // the error surfaces through InitializeAsync.
            _terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
            _terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);
        });
    }

    /// <summary>
    /// Reloads each line's product with the same includes as LoadProduct, so the line sees the
    /// product's current UOM and type.
    /// </summary>
    protected async Task RefreshLines()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            foreach (DocumentLineModel line in DocumentModel.DocumentLines)
            {
                if (line.Product != null)
                    line.Product = await _productService.FindByIdAsync(line.Product!.Id!.Value, ["UOM", "ProductType"]);
            }
        });
    }

    protected async Task RefreshUOMs()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            List<UOM> loadedUOMs = await _uomService.GetAllAsync();

            Uoms.Clear();
            foreach (var uom in loadedUOMs)
                Uoms.Add(uom);
        });
    }

    protected async Task RefreshSeries()
    {
        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            List<Series> loadedSeries = await _seriesService.GetAllAsync();

            // Guardar ID antes de limpar
            var selectedSeriesId = DocumentModel.Series?.Id;
            // Clearing the selection first keeps the model from pointing at an instance that is
            // about to leave the list.
            DocumentModel.Series = null;

            Series.Clear();
            foreach (var series in loadedSeries)
            {
                Series.Add(series);
            }
            // Series is a plain List, so filling it in place raises no notification; assigning a
            // new list instance makes the generated setter raise PropertyChanged for Series.
            Series = new List<Series>(Series);

            // Restaurar o objeto correto da coleção usando o ID
            if (selectedSeriesId.HasValue)
            {
                DocumentModel.Series = Series.FirstOrDefault(s => s.Id == selectedSeriesId.Value);
            }
        });
    }

    /// <summary>
    /// The series is taken from the Series list rather than _terminalSeries, so the selection is
    /// one of the bound items; it is null if the terminal's series is not listed. PropertyChanged
    /// is hooked after the initializer runs, so the initial values do not set HasChanges.
    /// </summary>
    protected void PrepareNewDocument()
    {
        DocumentModel = new DocumentModel()
        {
            Date = DateTime.Today,
            DocumentType = _rfDocumentType!,
            DocumentStatus = GetInitialDocumentStatus(),
            Series = Series.FirstOrDefault(s => s.Id == _terminalSeries.Id)
        };

        IsClosed = false;
        DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
    }

    /// <summary>
    /// Copies the current document into a new unsaved one. Clearing the document and line Ids makes
    /// the next save create new records, and line allocations are dropped. Supplier, series and
    /// lines carry over, while the date and status are reset.
    /// </summary>
    void DuplicateDocument()
    {
        Document document = DocumentModel.GetDocument();
        document.Id = null;

        foreach (var line in document.DocumentLines ?? new List<DocumentLine>())
        {
            line.Id = null;
            line.DocumentLineAllocations = new List<DocumentLineAllocation>();
        }

        DocumentModel = new DocumentModel(document)
        {
            Date = DateTime.Today,
            DocumentStatus = GetInitialDocumentStatus()
        };

        // The copy starts editable even if the source was in a final status.
        IsClosed = false;
        DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
    }

    /// <summary>
    /// The include paths load supplier product types and line products with their type and UOM,
    /// which SearchProduct and the line grid rely on. A missing document or a null line list
    /// throws; InitializeAsync, Save and Delete catch that and show it.
    /// </summary>
    public async Task LoadDocumentAsync(Guid documentId)
    {
        string[] includes =
        [
            "DocumentType",
            "DocumentStatus",
            "Supplier",
            "Supplier.SupplierProductTypes",
            "DocumentLines",
            "DocumentLines.Product",
            "DocumentLines.Product.ProductType",
            "DocumentLines.UOM"
        ];

        var document = await _documentService.FindByIdAsync(documentId, includes);

        if (document == null)
            throw new Exception("Documento não encontrado");

        if (document.DocumentLines == null) throw new Exception("Documento sem linhas");

        DocumentModel = new DocumentModel(document);

        // If the stored status is not among the selectable ones, for example a status not marked
        // CanBeSelected, it is appended so it can still be shown. Otherwise the model is pointed
        // at the list's own instance, so the selection matches by reference.
        if (DocumentModel.DocumentStatus != null)
        {
            var loadedDocumentStatus = DocumentStatuses.FirstOrDefault(ds => ds.Id == DocumentModel.DocumentStatusId);
            if (loadedDocumentStatus == null)
            {
                DocumentStatuses.Add(DocumentModel.DocumentStatus);
            }
            else
            {
                DocumentModel.DocumentStatus = loadedDocumentStatus;
            }
        }

        // Same reasoning for the series; the result is null if the document's series is not in the
        // loaded list.
        DocumentModel.Series = Series.FirstOrDefault(s => s.Id == DocumentModel.SeriesId);

        // First throws if no RF mapping exists for the document's status.
        var initialDocumentStatusMapping = _documentTypeDocumentStatusMappings.First(m =>
            m.DocumentTypeId == _rfDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);
        IsClosed = initialDocumentStatusMapping.IsFinal;

        DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;
    }

    /// <summary>
    /// Any property change marks the document dirty. A supplier change also re-evaluates AddLine,
    /// because lines can only be added once a supplier is set.
    /// </summary>
    void DocumentModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        HasChanges = true;
        if (e.PropertyName == nameof(DocumentModel.Supplier))
        {
            AddLineCommand.NotifyCanExecuteChanged();
        }
    }

    #region Supplier
    [RelayCommand]
    protected void SupplierClear()
    {
        DocumentModel.Supplier = null;
    }

    /// <summary>
    /// SupplierProductTypes is requested so SearchProduct can filter by the supplier's product
    /// types.
    /// </summary>
    [RelayCommand]
    protected void SupplierSearch()
    {
        string[] includes = ["SupplierProductTypes"];
        var window = new SupplierSearchWindow(null, includes);
        bool? result = window.ShowDialog();
        if (result == true)
        {
            DocumentModel.Supplier = window.Result;
        }
    }
    #endregion Supplier

    #region DocumentLine/Product
    /// <summary>
    /// Returns true when the line ends up with a product (newly loaded or unchanged) and false
    /// otherwise. An empty reference opens the product search dialog. Otherwise the typed reference
    /// is looked up, and only the reference is passed to the lookup. Example: with
    /// Product.Reference "A1" and "A1" typed, it returns true without a query.
    /// </summary>
    public async Task<bool> OnReferenceLostFocus()
    {
        if (DocumentModel.Supplier == null) return false;
        if (SelectedLine == null) return false;

        if (string.IsNullOrWhiteSpace(SelectedLine.ProductReference))
        {
            var product = SearchProduct();
            if (product == null) return false;

            await LoadProduct(SelectedLine, product.Id!.Value);
            return true;
        }

        // Se o produto for o mesmo não faz nada
        if (SelectedLine.ProductReference == (SelectedLine.Product?.Reference ?? "")) return true;

        var foundProduct = await _productService.FindByReferenceAsync(SelectedLine.ProductReference);
        if (foundProduct == null) return false;

        await LoadProduct(SelectedLine, foundProduct.Id!.Value);
        return true;
    }

    /// <summary>
    /// Returns null when there is no supplier or the dialog is cancelled. The filter limits results
    /// to the supplier's product types and leaves out products already on any line, so the dialog
    /// cannot offer the same product twice.
    /// </summary>
    protected Product SearchProduct()
    {
        if (DocumentModel.Supplier == null) return null;

        List<Guid> productTypeIds = DocumentModel.Supplier.SupplierProductTypes
            .Where(spt => spt.ProductTypeId != null)
            .Select(spt => spt.ProductTypeId!.Value)
            .ToList();

        List<Guid> excludedProductIds = DocumentModel.DocumentLines
            .Where(dl => dl.Product != null)
            .Select(dl => dl.Product!.Id!.Value)
            .Distinct()
            .ToList();

        var filter = new ProductFilter()
        {
            ExcludedProductIds = excludedProductIds,
            ProductTypeIds = productTypeIds
        };
        var window = new ProductSearchWindow(filter);
        bool? result = window.ShowDialog();
        if (result != true || window.Result == null)
        {
            return null;
        }

        return window.Result;
    }

    protected async Task LoadProduct(DocumentLineModel documentLine, Guid productId)
    {
        string[] includes =
        [
            "UOM",
            "ProductType"
        ];

        // The result is assigned even if the lookup returns null.
        Product product = await _productService.FindByIdAsync(productId, includes);
        documentLine.Product = product;
    }

    /// <summary>
    /// Always appends a line and reports true. Calling AddLine directly skips the CanAddLine check.
    /// </summary>
    public async Task<bool> OnEndOfLine()
    {
        await AddLine();
        return true;
    }

    /// <summary>
    /// The new empty line becomes the selection. The awaited completed task only lets this run as
    /// an async command.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanAddLine))]
    public async Task AddLine()
    {
        DocumentLineModel documentLine = new DocumentLineModel();

        DocumentModel.DocumentLines.Add(documentLine);
        SelectedLine = documentLine;
        await Task.CompletedTask;
    }
    private bool CanAddLine() => DocumentModel.Supplier != null;

    /// <summary>
    /// After removal, the row at the same index stays selected, or the last row if the removed one
    /// was last. Example: with 3 lines, removing index 2 leaves 2, and Min(2, 1) selects index 1.
    /// Removing the only line returns before any row is picked.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanRemoveLine))]
    public async Task RemoveLine()
    {
        if (SelectedLine == null) return;

        var selectedLineIndex = DocumentModel.DocumentLines.IndexOf(SelectedLine);
        DocumentModel.DocumentLines.Remove(SelectedLine);

        if (DocumentModel.DocumentLines.Count == 0) return;

        int newSelectedIndex = int.Min(selectedLineIndex, DocumentModel.DocumentLines.Count - 1);
        SelectedLine = DocumentModel.DocumentLines[newSelectedIndex];

        await Task.CompletedTask;
    }
    private bool CanRemoveLine() => SelectedLine != null;

    #endregion DocumentLine/Product

    #region DataGrid

    [RelayCommand]
    public async Task GridDoubleClick(DocumentLine selectedLine)
    {
        await Task.CompletedTask;
    }

    #endregion DataGrid

    #region Buttons
    [RelayCommand]
    public void Cancel()
    {
        RequestClose?.Invoke();
    }

    /// <summary>
    /// Shows the validator's Reason in an error dialog and returns false when the document is
    /// invalid.
    /// </summary>
    protected bool Validate(Document document)
    {
        var documentValidationResult = _documentValidator.Validate(document);
        if (!documentValidationResult.IsValid)
        {
            _messageDialogManager.Show(documentValidationResult.Reason, "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Lines without a product are dropped before validation, so empty rows left by AddLine do not
    /// block saving. The message is chosen before saving because the returned document always has
    /// an Id. After a successful save, the document is reloaded so the model, status and IsClosed
    /// reflect the stored state.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSave))]
    public async Task Save()
    {
        Document document = DocumentModel.GetDocument();
        document.DocumentLines = document.DocumentLines.Where(dl => dl.Product != null).ToList();

        if (!Validate(document)) return;

        string message = document.Id == null ? "Registo Criado!" : "Registo Atualizado!";

        try
        {
            document = await _documentService.SaveDocumentAsync(document);
            await LoadDocumentAsync(document.Id!.Value);

            _messageDialogManager.Show(message, "Successo", MessageDialogButton.Ok, MessageDialogIcon.Information);
        }
        catch (Exception ex)
        {
            // Walks the whole InnerException chain, one message per line. An outer "A" wrapping an
            // inner "B" shows "Erro: A", then "B".
            var sbErrorMessage = new StringBuilder();
            while (ex != null)
            {
                sbErrorMessage.AppendLine(ex.Message);
                ex = ex.InnerException!;
            }

            _messageDialogManager.Show($"Erro: {sbErrorMessage}", "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }
    protected bool CanSave() => HasChanges == true;

    [RelayCommand]
    void New()
    {
        PrepareNewDocument();
    }

    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    void Duplicate()
    {
        DuplicateDocument();
    }

    /// <summary>
    /// Cancels rather than removes the document: after confirmation, the status is set to
    /// "canceled" and the document is reloaded, so the new status and IsClosed take effect.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanDelete))]
    async Task Delete()
    {
        if (DocumentModel.Id == null) return;

        if (_messageDialogManager.Show("Tem a certeza que quer cancelar este documento?", "Confirmação", MessageDialogButton.OkCancel, MessageDialogIcon.Warning) != MessageDialogResult.Ok)
            return;

        try
        {
            await _documentService.SetDocumentStatusAsync(DocumentModel.Id!.Value, "canceled");

            await LoadDocumentAsync(DocumentModel.Id!.Value);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show($"Erro ao cancelar documento: {ex.Message}", "Cancelar Documento", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }
    /// <summary>
    /// Disabled for unsaved documents and for documents already in the "canceled" status. It is
    /// re-evaluated whenever DocumentModel is replaced.
    /// </summary>
    protected bool CanDelete()
    {
        if (!DocumentModel.Id.HasValue) return false;
        if (DocumentModel.DocumentStatus?.Code == "canceled") return false;
        return true;
    }

    /// <summary>
    /// First and Last need only the RF type and the current series. Loading is skipped when the
    /// result is the document already shown.
    /// </summary>
    [RelayCommand]
    async Task First()
    {
        if (_rfDocumentType == null || DocumentModel.Series == null) return;

        var document = await _documentService.GetFirstAsync(_rfDocumentType!.Id!.Value, DocumentModel.Series!.Id!.Value);
        if (document == null || document!.Id == DocumentModel.Id) return;

        await LoadDocumentAsync(document!.Id!.Value);
    }

    /// <summary>
    /// Next and Previous also need a stored document as the anchor in its series. Nothing happens
    /// when the service returns nothing or returns the current document, as at the end of the
    /// series.
    /// </summary>
    [RelayCommand]
    async Task Next()
    {
        if (DocumentModel.Id == null) return;
        if (_rfDocumentType == null ||
            DocumentModel.Series == null) return;

        var document = await _documentService.GetNextAsync(
            _rfDocumentType!.Id!.Value,
            DocumentModel.Series!.Id!.Value,
            DocumentModel.Id!.Value);

        if (document == null || document!.Id == DocumentModel.Id) return;

        await LoadDocumentAsync(document!.Id!.Value);
    }

    [RelayCommand]
    async Task Previous()
    {
        if (DocumentModel.Id == null) return;
        if (_rfDocumentType == null ||
            DocumentModel.Series == null) return;

        var document = await _documentService.GetPreviousAsync(
            _rfDocumentType!.Id!.Value,
            DocumentModel.Series!.Id!.Value,
            DocumentModel.Id!.Value);

        if (document == null || document!.Id == DocumentModel.Id) return;

        await LoadDocumentAsync(document!.Id!.Value);
    }

    [RelayCommand]
    async Task Last()
    {
        if (_rfDocumentType == null || DocumentModel.Series == null) return;

        Document? document = await _documentService.GetLastAsync(_rfDocumentType!.Id!.Value, DocumentModel.Series!.Id!.Value);

        if (document == null || document!.Id == DocumentModel.Id) return;

        await LoadDocumentAsync(document!.Id!.Value);
    }
    #endregion Buttons

    #region Document Status
    /// <summary>
    /// Finds the RF mapping marked IsInitial, then its status among the selectable
    /// DocumentStatuses. Either First throws if there is no initial mapping, or if the initial
    /// status is not selectable and so was filtered out of DocumentStatuses.
    /// </summary>
    DocumentStatus GetInitialDocumentStatus()
    {
        DocumentTypeDocumentStatusMapping initialDocumentStatusMapping = _documentTypeDocumentStatusMappings
                        .First(m => m.DocumentTypeId == _rfDocumentType?.Id && m.IsInitial);
        DocumentStatus documentStatus = DocumentStatuses.First(ds => ds.Id == initialDocumentStatusMapping.DocumentStatusId);
        return documentStatus;
    }
    #endregion Document Status
}
