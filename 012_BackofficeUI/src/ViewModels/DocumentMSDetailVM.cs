using System.Collections.ObjectModel;
using System.Text;
using Backoffice.UI.Views;
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// An internal movement (MS): stock moved from one location to another. The header holds series,
/// date, status, origin and destination; each line's allocations (lot, origin stock, pallet) are
/// edited in DocumentLineDetailDialog. Saved through IDocumentService.SaveDocumentAsync, as the
/// GR and RM detail screens save theirs.
/// </summary>
public partial class DocumentMSDetailVM : ObservableObject
{
    public event Action? RequestClose;

    protected readonly IMessageDialogManager _messageDialogManager;
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IDocumentStatusService _documentStatusService;
    private readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
    private readonly ILocationService _locationService;
    private readonly ISeriesService _seriesService;
    private readonly IProductService _productService;

    private readonly string _documentTypeCode;
    protected DocumentType? _documentType;
    private List<DocumentTypeDocumentStatusMapping> _statusMappings = [];

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    [NotifyPropertyChangedFor(nameof(DocumentTitle))]
    private DocumentModel documentModel = new();

    [ObservableProperty] private List<Series> series = [];
    [ObservableProperty] private List<Location> locations = [];
    [ObservableProperty] private List<DocumentStatus> documentStatuses = [];
    [ObservableProperty] private ObservableCollection<HandlingUnit> handlingUnits = [];
    [ObservableProperty] private DocumentLineModel? selectedLine;
    [ObservableProperty] private bool isClosed;

    public DocumentMSDetailVM(Guid? documentId = null) : this(documentId, "MS") { }

    protected DocumentMSDetailVM(Guid? documentId, string documentTypeCode)
    {
        _documentTypeCode = documentTypeCode;
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
        _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
        _documentStatusService = ServiceLocator.GetRequiredService<IDocumentStatusService>();
        _documentTypeDocumentStatusMappingService = ServiceLocator.GetRequiredService<IDocumentTypeDocumentStatusMappingService>();
        _locationService = ServiceLocator.GetRequiredService<ILocationService>();
        _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
        _productService = ServiceLocator.GetRequiredService<IProductService>();

        _ = InitializeAsync(documentId);
    }

    public string DocumentTitle => DocumentModel.Id.HasValue
        ? _documentType?.Description + " " + DocumentModel.Barcode
        : "Criar " + _documentType?.Description;

    public bool IsEditMode => DocumentModel.Id != null;

    private async Task InitializeAsync(Guid? documentId)
    {
        try
        {
            _documentType = (await _documentTypeService.GetAllAsync()).First(t => t.Code == _documentTypeCode);
            _statusMappings = (await _documentTypeDocumentStatusMappingService.GetAllAsync()).Where(m => m.DocumentTypeId == _documentType.Id).ToList();
            DocumentStatuses = await _documentStatusService.GetAllAsync();
            Series = await _seriesService.GetAllAsync();
            // Only locations that hold stock can be moved from or to.
            Locations = (await _locationService.GetAllAsync([nameof(Location.Type)])).Where(l => l.Type?.HasStock == true).ToList();

            if (documentId == null)
                PrepareNewDocument();
            else
                await LoadDocumentAsync(documentId.Value);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Erro interno", MessageDialogButton.OK, MessageDialogIcon.Information);
            RequestClose?.Invoke();
        }
    }

    private DocumentStatus? StatusOf(Func<DocumentTypeDocumentStatusMapping, bool> which)
    {
        var mapping = _statusMappings.FirstOrDefault(which);
        return DocumentStatuses.FirstOrDefault(s => s.Id == mapping?.DocumentStatusId);
    }

    private void PrepareNewDocument()
    {
        DocumentModel = new DocumentModel
        {
            Date = DateTime.Today,
            DocumentType = _documentType,
            DocumentStatus = StatusOf(m => m.IsInitial),
            Series = Series.FirstOrDefault(),
        };
        HandlingUnits.Clear();
        IsClosed = false;
    }

    private async Task LoadDocumentAsync(Guid documentId)
    {
        string[] includes = [
            "DocumentType", "DocumentStatus", "OriginLocation", "DestinationLocation", "Customer",
            "DocumentLines", "DocumentLines.Product", "DocumentLines.Product.ProductType", "DocumentLines.Product.StockTrackingType", "DocumentLines.UOM",
            "DocumentLines.DocumentLineAllocations", "DocumentLines.DocumentLineAllocations.Product", "DocumentLines.DocumentLineAllocations.Lot",
            "DocumentLines.DocumentLineAllocations.OriginLocation", "DocumentLines.DocumentLineAllocations.OriginHandlingUnit",
            "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit", "DocumentLines.DocumentLineAllocations.UOM"];
        var document = await _documentService.FindByIdAsync(documentId, includes) ?? throw new Exception("Documento não encontrado");

        var model = new DocumentModel(document)
        {
            // Lookups are taken from the lists by Id so the combo boxes show them.
            Series = Series.FirstOrDefault(s => s.Id == document.SeriesId),
            DocumentStatus = DocumentStatuses.FirstOrDefault(s => s.Id == document.DocumentStatusId),
            OriginLocation = Locations.FirstOrDefault(l => l.Id == document.OriginLocationId),
            DestinationLocation = Locations.FirstOrDefault(l => l.Id == document.DestinationLocationId),
        };
        DocumentModel = model;

        HandlingUnits.Clear();
        foreach (var handlingUnit in (document.DocumentLines ?? []).SelectMany(l => l.DocumentLineAllocations ?? [])
                     .SelectMany(a => new[] { a.OriginHandlingUnit, a.DestinationHandlingUnit }).Where(h => h != null).Distinct())
            HandlingUnits.Add(handlingUnit);

        IsClosed = _statusMappings.FirstOrDefault(m => m.DocumentStatusId == document.DocumentStatusId)?.IsFinal ?? false;
    }

    /// <summary>
    /// The reference typed on the selected line picks its product; an empty reference opens the
    /// product search. False keeps the focus on an unknown reference.
    /// </summary>
    public async Task<bool> OnReferenceLostFocus()
    {
        if (SelectedLine == null) return false;

        Guid? productId = null;
        if (string.IsNullOrWhiteSpace(SelectedLine.ProductReference))
        {
            var search = new ProductSearchWindow();
            if (search.ShowDialog() != true || search.Result == null) return true;
            productId = search.Result.Id;
        }
        else if (SelectedLine.ProductReference == (SelectedLine.Product?.Reference ?? ""))
        {
            return true;
        }
        else
        {
            productId = (await _productService.FindByReferenceAsync(SelectedLine.ProductReference))?.Id;
            if (productId == null) return false;
        }

        var product = await _productService.FindByIdAsync(productId!.Value, [nameof(Product.UOM), nameof(Product.ProductType), nameof(Product.StockTrackingType), nameof(Product.EggProductionSystem)]);
        SelectedLine.Product = product;
        SelectedLine.UOM = product?.UOM;
        SelectedLine.DocumentLineAllocations.Clear();
        return true;
    }

    public async Task<bool> OnEndOfLine()
    {
        await AddLine();
        return true;
    }

    [RelayCommand]
    private async Task AddLine()
    {
        var line = new DocumentLineModel { LineNumber = DocumentModel.DocumentLines.Count + 1 };
        DocumentModel.DocumentLines.Add(line);
        SelectedLine = line;
        await Task.CompletedTask;
    }

    [RelayCommand]
    private void RemoveLine()
    {
        if (SelectedLine != null) DocumentModel.DocumentLines.Remove(SelectedLine);
    }

    /// <summary>
    /// Opens the line's allocations on a copy; the edited line replaces it at the same place.
    /// </summary>
    [RelayCommand]
    private void LineDetails(DocumentLineModel? line)
    {
        if (line?.Product == null || _documentType?.OperationType == null || DocumentModel.Series == null) return;
        var dialog = new DocumentLineDetailDialog(_documentType.OperationType, IsClosed, DocumentModel.Series, line.GetDocumentLine().GetClone(),
            [.. HandlingUnits], null, DocumentModel.OriginLocation?.EggProducerCode, DocumentModel.OriginLocation!);
        if (dialog.ShowDialog() != true || dialog.Result == null) return;
        int index = DocumentModel.DocumentLines.IndexOf(line);
        if (index < 0) return;
        DocumentModel.DocumentLines[index] = new DocumentLineModel(dialog.Result);
    }

    [RelayCommand]
    private async Task Save() => await SaveDocumentAsync();

    /// <summary>Saves with the status that closes the document, so its stock moves.</summary>
    [RelayCommand]
    private async Task SaveAndFinish()
    {
        var oldStatus = DocumentModel.DocumentStatus;
        DocumentModel.DocumentStatus = StatusOf(m => m.IsFinal) ?? oldStatus;
        if (!await SaveDocumentAsync())
            DocumentModel.DocumentStatus = oldStatus;
    }

    private async Task<bool> SaveDocumentAsync()
    {
        // Each allocation moves between the header's locations.
        foreach (var allocation in DocumentModel.DocumentLines.SelectMany(l => l.DocumentLineAllocations))
        {
            allocation.OriginLocation = DocumentModel.OriginLocation!;
            allocation.DestinationLocation = DocumentModel.DestinationLocation!;
        }

        var document = DocumentModel.GetDocument();
        document.DocumentLines = (document.DocumentLines ?? []).Where(l => l.Product != null).ToList();
        if (document.Series == null || document.DocumentLines.Count == 0)
        {
            _messageDialogManager.Show("Série ou linhas em falta", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }

        var message = document.Id == null ? "Registo Criado!" : "Registo Atualizado!";
        try
        {
            document = await _documentService.SaveDocumentAsync(document);
            await LoadDocumentAsync(document.Id!.Value);
            _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Success);
            return true;
        }
        catch (Exception ex)
        {
            var messageBuilder = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException!)
                messageBuilder.AppendLine(e.Message);
            _messageDialogManager.Show("Erro: " + messageBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            return false;
        }
    }

    [RelayCommand]
    private void Cancel() => RequestClose?.Invoke();

    [RelayCommand]
    private void New() => PrepareNewDocument();

    protected bool CanDuplicate() => DocumentModel.Id != null;

    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    private void Duplicate()
    {
        // The copy keeps the lines without their allocations, dated today in the initial status.
        var document = DocumentModel.GetDocument().GetClone();
        document.Id = null;
        foreach (var line in document.DocumentLines ?? [])
        {
            line.Id = null;
            line.DocumentLineAllocations = [];
        }
        DocumentModel = new DocumentModel(document) { Date = DateTime.Today, DocumentStatus = StatusOf(m => m.IsInitial) };
        IsClosed = false;
    }

    protected bool CanDelete() => DocumentModel.Id != null;

    /// <summary>Cancels the document (status 'canceled'); it stays stored.</summary>
    [RelayCommand(CanExecute = nameof(CanDelete))]
    private async Task Delete()
    {
        if (_messageDialogManager.Show("Tem a certeza que quer cancelar este documento?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Warning) != MessageDialogResult.Yes)
            return;
        try
        {
            await _documentService.SetDocumentStatusAsync(DocumentModel.Id!.Value, "canceled");
            PrepareNewDocument();
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Erro ao cancelar documento: " + ex.Message, "Cancelar Documento", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    [RelayCommand]
    private async Task First()
    {
        if (_documentType == null || DocumentModel.Series == null) return;
        await GoTo(await _documentService.GetFirstAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value));
    }

    [RelayCommand]
    private async Task Last()
    {
        if (_documentType == null || DocumentModel.Series == null) return;
        await GoTo(await _documentService.GetLastAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value));
    }

    [RelayCommand]
    private async Task Next()
    {
        if (_documentType == null || DocumentModel.Series == null || DocumentModel.Id == null) return;
        await GoTo(await _documentService.GetNextAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id.Value));
    }

    [RelayCommand]
    private async Task Previous()
    {
        if (_documentType == null || DocumentModel.Series == null || DocumentModel.Id == null) return;
        await GoTo(await _documentService.GetPreviousAsync(_documentType.Id!.Value, DocumentModel.Series.Id!.Value, DocumentModel.Id.Value));
    }

    private async Task GoTo(Document? document)
    {
        if (document == null || document.Id == DocumentModel.Id) return;
        await LoadDocumentAsync(document.Id!.Value);
    }
}
