/*
 * Loads the GT document type and the terminal's building once. It then lists the GT documents in
 * transit whose destination is that building or one of its direct child locations, oldest first,
 * and rebuilds the list whenever documents change. Receive sets the selected transport's status to
 * finished, syncs it when the session supports offline work, reloads the list so the received
 * transport drops out, and reports the result. Refreshes do nothing until initialization has set
 * both lookups, and each rebuild keeps the selection by id while that transport is still listed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels;

/// <summary>
/// Egg receipt at the packing centre ("Receção de Ovos"): the egg transports ("GT" documents in
/// transit) bound for the terminal's building, listed so the worker can receive one with a touch,
/// which finishes it as the transport receipt's barcode reading does.
/// </summary>
public partial class EggReceiptViewModel : ObservableObject
{
    private readonly SessionManager _sessionManager;
    private readonly IDocumentService _documentService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IDocumentSynchronizer _documentSynchronizer;
    private readonly ILocationService _locationService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ITerminalService _terminalService;
    private readonly IUIThreadHelper _uiThreadHelper;

    /// <summary>
    /// Both are set once by InitializeAsync; while either is null RefreshTransports returns at
    /// once, which covers document events that arrive before initialization ends.
    /// </summary>
    private DocumentType? _gtDocumentType;
    private Location? _terminalBuilding;

    /// <summary>
    /// Raised after the list is reloaded, so the view can re-measure its grid.
    /// </summary>
    public event Action? DataUpdated;

    [ObservableProperty] private ObservableCollection<Document> transports = [];

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(ReceiveCommand))]
    private Document? selectedTransport;

    /// <summary>
    /// Completes when the lookups and the first load are done; errors inside are caught and shown,
    /// not rethrown.
    /// </summary>
    public Task Initialization { get; }

    public EggReceiptViewModel(SessionManager sessionManager,
                               IDocumentService documentService,
                               IDocumentTypeService documentTypeService,
                               IDocumentSynchronizer documentSynchronizer,
                               ILocationService locationService,
                               IMessageDialogManager messageDialogManager,
                               ITerminalService terminalService,
                               IUIThreadHelper uiThreadHelper,
                               IEntityEventStore entityEventStore)
    {
        _sessionManager = sessionManager;
        _documentService = documentService;
        _documentTypeService = documentTypeService;
        _documentSynchronizer = documentSynchronizer;
        _locationService = locationService;
        _messageDialogManager = messageDialogManager;
        _terminalService = terminalService;
        _uiThreadHelper = uiThreadHelper;

        // A transport saved, received or synced elsewhere changes the list.
        entityEventStore.RegisterHandler<EntitiesChangedEvent<Document>>(async evt => await RefreshTransports());

        Initialization = InitializeAsync();
    }

    private async Task InitializeAsync()
    {
        try
        {
            _gtDocumentType = (await _documentTypeService.GetAllAsync()).First(d => d.Code == "GT");

            var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
            // Only one level is climbed: a terminal at a child location uses that location's
            // parent as the building, and one at a location without a parent uses that location
            // itself.
            _terminalBuilding = await _locationService.FindByIdAsync(terminal!.LocationId!.Value);
            if (_terminalBuilding!.ParentId != null)
                _terminalBuilding = await _locationService.FindByIdAsync(_terminalBuilding.ParentId.Value);

            await RefreshTransports();
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Erro - EggReceiptViewModel.InitializeAsync", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }

    [RelayCommand]
    public async Task RefreshTransports()
    {
        if (_gtDocumentType == null || _terminalBuilding == null)
            return;

        string[] includes = [nameof(Document.DocumentStatus), nameof(Document.OriginLocation), nameof(Document.DestinationLocation), nameof(Document.Driver), nameof(Document.Vehicle)];
        var documents = await _documentService.GetAllOfType(_gtDocumentType.Id!.Value, includes);
        // In transit to the building itself or to one of its locations.
        var transports = documents
            .Where(d => d.DocumentStatus?.Code == "in_transit")
            .Where(d => d.DestinationLocationId == _terminalBuilding.Id || d.DestinationLocation?.ParentId == _terminalBuilding.Id)
            .OrderBy(d => d.Date)
            .ToList();

        await _uiThreadHelper.RunOnUIThreadAsync(async () =>
        {
            // The list is refilled with newly loaded objects, so the selection is found again by
            // id. When the transport is gone, SelectedTransport becomes null and the Receive
            // command is disabled.
            var selectedId = SelectedTransport?.Id;
            Transports.Clear();
            foreach (var transport in transports)
                Transports.Add(transport);
            SelectedTransport = Transports.FirstOrDefault(t => t.Id == selectedId);
            await Task.CompletedTask;
        });

        // Raised only after the rebuild on the UI thread has completed.
        DataUpdated?.Invoke();
    }

    [RelayCommand(CanExecute = nameof(CanReceive))]
    public async Task Receive()
    {
        if (SelectedTransport == null)
            return;

        try
        {
            var document = await _documentService.SetDocumentStatusAsync(SelectedTransport.Id!.Value, "finished");
            if (_sessionManager.HasOfflineSupport)
                await _documentSynchronizer.TrySyncDocument(document.Id!.Value);

            // The transport is now finished, so the reload leaves it out and clears the selection.
            await RefreshTransports();
            _messageDialogManager.Show("Transporte recebido", "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Success);
        }
        catch (Exception ex)
        {
            // Only the innermost exception's message is shown.
            while (ex.InnerException != null)
                ex = ex.InnerException;
            _messageDialogManager.Show("Erro: " + ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
        }
    }

    private bool CanReceive() => SelectedTransport != null;
}
