/*
 * Drives a WPF screen that moves stock between locations by building and saving a document of the
 * type with code "MS". The constructor resolves its services from the service locator, subscribes
 * to entity change events and starts an unawaited initialization. That initialization loads the
 * document type and status, the users, the terminal with its series and building, then origins,
 * destinations and stock lines. Choosing an origin reloads its stock into AvailableLines and
 * recomputes destinations, and lines move to SelectedLines by double click or barcode scan. Save
 * validates the form, copies each picked line and its allocations into a new document and clears
 * the picks. Refresh methods fetch data first, then rebuild the bound collections inside
 * Dispatcher.Invoke and restore selections by Id.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Reporting.Interfaces;

using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Client.ViewModels;

using Shared.DI.Infrastructure;

using Shared.Data.Entities;
using Shared.Data.Filters;

using Shared.Events;
using Shared.Events.Interfaces;

using Shared.Interfaces;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Shared.Client.Wpf.ViewModels;

public partial class InternalMovementViewModel : ObservableObject
{
    #region Services

    /// <summary>
    /// These services are assigned only in the constructor, through the service locator.
    /// </summary>
    private readonly IEntityEventStore _entityEventStore;
    private readonly ApiDocumentPrintingService _documentPrintingService;
    private readonly SessionManager _sessionManager;
    private readonly IUserService _userService;
    private readonly IDocumentLineService _documentLineService;
    private readonly IDocumentStatusService _documentStatusService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IDocumentService _documentService;
    private readonly IInventoryService _inventoryService;
    private readonly ILocationService _locationService;
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ISeriesService _seriesService;
    private readonly ITerminalService _terminalService;

    private readonly IReportFileService _reportFileService;

    #endregion

    #region Fields

    /// <summary>
    /// Set by RefreshTerminal; Reprint, Save and RefreshOriginLocations dereference them with the
    /// null-forgiving operator, so they rely on RefreshTerminal having run first.
    /// </summary>
    private Terminal? _terminal;
    private Series? _terminalSeries;
    /// <summary>
    /// After RefreshTerminal this holds the parent of the terminal's location when that location
    /// has one, and otherwise the location itself.
    /// </summary>
    private Location? _terminalBuilding;

    /// <summary>
    /// Resolved in InitializeAsync by the codes "MS" and "finished"; every document that Save
    /// creates gets this type and this status.
    /// </summary>
    private DocumentType? _msDocumentType;
    private DocumentStatus? _closedDocumentStatus;

    #endregion

    #region Properties

    [ObservableProperty]
    public ObservableCollection<Location> originLocations = new();

    [ObservableProperty]
    public ObservableCollection<Location> destinationLocations = new();

    /// <summary>
    /// Besides re-evaluating SaveCommand, a change here runs the generated hook
    /// OnSelectedOriginLocationChanged.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    public Location? selectedOriginLocation;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    public Location? selectedDestinationLocation;

    /// <summary>
    /// Save combines the date and the time into the dispatch date, and a null in either one
    /// disables saving.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    public DateTime? selectedDate;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    public TimeSpan? selectedTime;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    public User? selectedUser;

    [ObservableProperty]
    public ObservableCollection<User> users = new();

    [ObservableProperty]
    public ObservableCollection<DocumentLine> availableLines = new();

    [ObservableProperty]
    public DocumentLine? selectedAvailableLine;

    /// <summary>
    /// This attribute fires only when the collection instance is replaced, so item adds and removes
    /// reach SaveCommand through SelectedLines_CollectionChanged instead.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SaveCommand))]
    public ObservableCollection<DocumentLine> selectedLines = new();

    [ObservableProperty]
    public DocumentLine? selectedSelectedLine;

    #endregion

    #region Fields

    /// <summary>
    /// Holds the scanner text received since the last carriage return; see ProcessText.
    /// </summary>
    private string _buffer = string.Empty;

    /// <summary>
    /// Filled in InitializeAsync and read only there, to find the finished status.
    /// </summary>
    List<DocumentStatus> _documentStatuses = new();

    #endregion

    #region Barcode

    /// <summary>
    /// Every available line whose SSCC equals the code moves, and an unknown code moves nothing.
    /// Lines without a handling unit carry an empty SSCC, so an empty code moves all of them.
    /// </summary>
    public void ProcessBarcode(string lpnToMove)
    {
        // The lines of the scanned handling unit are picked, as a double click picks one line.
        foreach (var line in AvailableLines.Where(l => l.SSCC == lpnToMove).ToList())
        {
            // The matches are copied with ToList first, because removing from AvailableLines while
            // enumerating it would throw.
            SelectedLines.Add(line);
            AvailableLines.Remove(line);
        }
    }

    /// <summary>
    /// Scanner input arrives in chunks that are appended until a chunk ends with a carriage return.
    /// Example: "AB", then "C", then "\r" yields the code "ABC". The chunk carrying the carriage
    /// return is not itself appended, and the buffer is emptied before processing so the next scan
    /// starts clean.
    /// </summary>
    public void ProcessText(string text)
    {
        if (text.EndsWith('\r'))
        {
            var barcode = _buffer;
            _buffer = string.Empty;
            ProcessBarcode(barcode);
        }
        else
        {
            _buffer += text;
        }
    }

    #endregion

    public InternalMovementViewModel()
    {
        _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
        _documentPrintingService = ServiceLocator.GetRequiredService<ApiDocumentPrintingService>();
        _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
        _userService = ServiceLocator.GetRequiredService<IUserService>();
        _documentLineService = ServiceLocator.GetRequiredService<IDocumentLineService>();
        _documentStatusService = ServiceLocator.GetRequiredService<IDocumentStatusService>();
        _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
        _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
        _inventoryService = ServiceLocator.GetRequiredService<IInventoryService>();
        _locationService = ServiceLocator.GetRequiredService<ILocationService>();
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
        _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
        _reportFileService = ServiceLocator.GetRequiredService<IReportFileService>();

        // Only changes to the terminal this session uses reload it. Before the first
        // RefreshTerminal, _terminal is null and these events are ignored.
        _entityEventStore.RegisterHandler<EntityChangedEvent<Terminal>>(async evt =>
        {
            if (_terminal == null)
            {
                return;
            }

            if (_terminal.Id != evt.Entity.Id)
            {
                return;
            }

            await RefreshTerminal();
        });

        // Any document change can alter stock, so available lines are rebuilt first. Picked lines
        // are then matched against the new list by Id; in the reverse order they would be matched
        // against stale lines.
        _entityEventStore.RegisterHandler<EntityChangedEvent<Document>>(async evt =>
        {
            await RefreshAvailableLines();
            await RefreshSelectedLines();
        });

        // Location and user changes reload their lists, keeping the current selection when its Id
        // still exists.
        _entityEventStore.RegisterHandler<EntityChangedEvent<Location>>(async evt => { await RefreshLocations(); });

        _entityEventStore.RegisterHandler<EntityChangedEvent<User>>(async evt => { await RefreshUsers(); });

        // Adds and removes on the picked lines must re-evaluate SaveCommand, which the property
        // attribute alone does not do.
        SelectedLines.CollectionChanged += SelectedLines_CollectionChanged;

        // Setting these through the generated properties also re-evaluates SaveCommand.
        SelectedDate = DateTime.Today;
        SelectedTime = DateTime.Now.TimeOfDay;

        // Initialization is started without being awaited, and its errors are reported by its own
        // catch block.
        InitializeAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Only Add and Remove re-evaluate the command; other actions, such as the Reset raised by
    /// Clear, are ignored here.
    /// </summary>
    private void SelectedLines_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
    {
        switch (args.Action)
        {
            case NotifyCollectionChangedAction.Add:
            case NotifyCollectionChangedAction.Remove:
                {
                    SaveCommand.NotifyCanExecuteChanged();
                    break;
                }
        }
    }

    /// <summary>
    /// Picks belong to the old origin, so they are dropped before stock and destinations for the
    /// new origin load. Both refreshes are started without being awaited.
    /// </summary>
    partial void OnSelectedOriginLocationChanged(Location? oldValue, Location? newValue)
    {
        SelectedLines.Clear();
        RefreshAvailableLines();
        RefreshDestinationLocations();
    }

    #region Initialize

    /// <summary>
    /// The steps run in order. The first failure, including a missing type or status, shows its
    /// message in a dialog and skips everything after it.
    /// </summary>
    private async Task InitializeAsync()
    {
        try
        {
            #region DocumentStatus

            var documentTypes = await _documentTypeService.GetAllAsync();
            // First throws when no type has this code, which lands in the catch below.
            _msDocumentType = documentTypes.First(d => d.Code == "MS");

            _documentStatuses = await _documentStatusService.GetAllAsync();
            _closedDocumentStatus = _documentStatuses.First(ds => ds.Code == "finished");

            #endregion

            await RefreshUsers();

            // RefreshTerminal has to finish before RefreshData, because origin loading outside
            // mobile handling filters by the terminal's building.
            await RefreshTerminal();
            await RefreshData();

            // Setting the origin runs OnSelectedOriginLocationChanged, which loads stock and
            // destinations for it; both selections stay null when their lists are empty.
            SelectedOriginLocation = OriginLocations.FirstOrDefault();
            SelectedDestinationLocation = DestinationLocations.FirstOrDefault();

            // Preselects the session's user, or leaves the selection null when that user is not in
            // the list.
            SelectedUser = Users.FirstOrDefault(u => u.Id == _sessionManager.UserId);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(
                messageBoxText: ex.Message,
                caption: "Erro - InternalMovementViewModel.InitializeAsync");
        }
    }

    #endregion

    #region Refresh

    /// <summary>
    /// Each Id is read with .Value on a nullable, so a missing terminal id, series id or location
    /// id throws InvalidOperationException.
    /// </summary>
    protected async Task RefreshTerminal()
    {
        var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
        _terminal = terminal;

        var terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);
        _terminalSeries = terminalSeries;

        var terminalBuilding = await _locationService.FindByIdAsync(_terminal.LocationId!.Value);
        _terminalBuilding = terminalBuilding;

        // Example: a terminal at location 12 whose parent is 3 ends with building 3, while a
        // location without a parent is itself the building.
        if (_terminalBuilding.ParentId != null)
        {
            var terminalLocation = await _locationService.FindByIdAsync(_terminalBuilding.ParentId.Value);
            if (terminalLocation == null)
            {
                throw new Exception("Edificio não encontrado");
            }
            _terminalBuilding = terminalLocation;
        }
    }

    /// <summary>
    /// Origins, destinations and stock load concurrently; destinations and stock depend on the
    /// current origin, not on the new origin list.
    /// </summary>
    protected async Task RefreshData()
    {
        await Task.WhenAll(RefreshLocations(), RefreshAvailableLines());
    }

    #region

    /// <summary>
    /// Users are fetched off the UI thread, then the bound collection is rebuilt on the dispatcher.
    /// The TaskCompletionSource carries any exception thrown in the delegate back to the awaiting
    /// caller.
    /// </summary>
    protected async Task RefreshUsers()
    {
        var users = await _userService.GetAllAsync();
        var tcs = new TaskCompletionSource<bool>();

        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                var selectedUserId = SelectedUser?.Id;
                Users.Clear();
                foreach (var userClient in users)
                {
                    Users.Add(userClient);
                }
                // Selection is restored by Id because the reloaded users are new instances from
                // the service.
                SelectedUser = null;
                if (selectedUserId != null)
                    SelectedUser = Users.FirstOrDefault(p => p.Id == selectedUserId);
                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        });

        await tcs.Task; // Wait for UI update to complete
    }

    #endregion

    #region Locations

    protected async Task RefreshLocations()
    {
        await Task.WhenAll(RefreshOriginLocations(), RefreshDestinationLocations());
    }

    #region Origin

    /// <summary>
    /// Mobile handling offers every location with stock. Any other mode offers only locations with
    /// stock under the terminal's building, so it needs RefreshTerminal to have run.
    /// </summary>
    protected async Task RefreshOriginLocations()
    {
        List<Location> originLocations = new();

        switch (_sessionManager.ApplicationMode)
        {
            case ApplicationMode.MobileHandling:
                originLocations = await _locationService.GetAllAsync(new LocationFilter { HasStock = true });
                break;

            default:
                originLocations = await _locationService.GetAllAsync(new LocationFilter
                {
                    HasStock = true,
                    ParentId = _terminalBuilding!.Id
                });
                break;
        }

        var tcs = new TaskCompletionSource<bool>();

        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                var selectedOriginLocationId = SelectedOriginLocation?.Id;
                OriginLocations.Clear();
                foreach (var userClient in originLocations)
                {
                    OriginLocations.Add(userClient);
                }
                // Passing through null runs the origin change hook, which clears SelectedLines.
                // Restoring an Id that still exists runs the hook again and reloads lines for it.
                SelectedOriginLocation = null;
                if (selectedOriginLocationId != null)
                    SelectedOriginLocation = OriginLocations.FirstOrDefault(p => p.Id == selectedOriginLocationId);
                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        });

        await tcs.Task; // Wait for UI update to complete
    }

    #endregion

    #region Destination

    protected async Task RefreshDestinationLocations()
    {
        // With no origin the list stays empty, and no destination is offered.
        DestinationLocations.Clear();

        if (SelectedOriginLocation == null)
        {
            return;
        }

        // Example: an origin with ParentId 7 gives building 7, while an origin with no parent, Id
        // 3, is treated as building 3.
        var buildingId = SelectedOriginLocation.ParentId != null ? SelectedOriginLocation.ParentId.Value : SelectedOriginLocation.Id;

        var locations = await _locationService.GetAllAsync(new LocationFilter
        {
            HasStock = true
        });

        // Locations whose parent is that building are excluded, so stock moves only to locations
        // under another parent.
        var destinationLocations = locations.Where(l => l.ParentId != buildingId).ToList();

        var tcs = new TaskCompletionSource<bool>();

        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                var selectedDestinationLocationId = SelectedDestinationLocation?.Id;

                // The old selection survives only as an Id. It is restored if still present,
                // otherwise the first destination is chosen, so a destination is selected whenever
                // the list is not empty.
                SelectedDestinationLocation = null;

                DestinationLocations.Clear();
                foreach (var destinationLocation in destinationLocations)
                {
                    DestinationLocations.Add(destinationLocation);
                }

                if (selectedDestinationLocationId != null)
                {
                    SelectedDestinationLocation = DestinationLocations.FirstOrDefault(w => w.Id == selectedDestinationLocationId);
                }

                if (SelectedDestinationLocation == null)
                {
                    SelectedDestinationLocation = DestinationLocations.FirstOrDefault();
                }

                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        });

        await tcs.Task; // Wait for UI update to complete
    }

    #endregion

    #endregion

    /// <summary>
    /// With no origin the available list is emptied on the dispatcher and no stock is requested.
    /// </summary>
    protected async Task RefreshAvailableLines()
    {
        if (SelectedOriginLocation == null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                AvailableLines.Clear();
            });

            return;
        }

        // One line per stock level at the origin, carrying the allocation it is taken from and
        // the handling unit's label for the scanner.
        var stockLevels = await _inventoryService.GetStockLevelsAsync(new InventoryFilter { LocationId = SelectedOriginLocation.Id });
        // Stock levels with nothing available are dropped, and each remaining level starts with a
        // fresh Guid that the dispatcher step may replace.
        List<DocumentLine>? documentLines = stockLevels.Where(sl => sl.Available > 0).Select(sl => new DocumentLine
        {
            Id = Guid.NewGuid(),
            ProductId = sl.Product.Id,
            UOMId = sl.UOM.Id,
            Quantity = sl.Available,
            Description = sl.Product.Name + " - " + sl.Name,
            UOMAbbreviation = sl.UOM.Abbreviation,
            SSCC = sl.HandlingUnit?.LabelCode ?? string.Empty,
            DocumentLineAllocations = [new DocumentLineAllocation { ProductId = sl.Product.Id, ProductPackagingId = sl.ProductPackaging?.Id, Quantity = sl.Available, UOMId = sl.UOM.Id, Lot = sl.Lot, LotId = sl.Lot?.Id, OriginHandlingUnitId = sl.HandlingUnit?.Id, DestinationHandlingUnitId = sl.HandlingUnit?.Id }]
        }).ToList();


        var tcs = new TaskCompletionSource<bool>();

        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                var selectedAvailableLineId = SelectedAvailableLine?.Id;

                // A stock line keeps the id it was shown with, so the picked and highlighted lines
                // are found again by Id.
                var shownIds = AvailableLines.Concat(SelectedLines).GroupBy(l => l.Description).ToDictionary(g => g.Key, g => g.First().Id);
                AvailableLines.Clear();
                foreach (var documentLine in documentLines)
                {
                    documentLine.Id = shownIds.GetValueOrDefault(documentLine.Description) ?? documentLine.Id;
                    AvailableLines.Add(documentLine);
                }

                if (selectedAvailableLineId != null)
                {
                    SelectedAvailableLine = AvailableLines.FirstOrDefault(l => l.Id == selectedAvailableLineId);
                }

                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        });

        await tcs.Task; // Wait for UI update to complete
    }

    /// <summary>
    /// Keeps only those picks whose Id still appears among the freshly loaded available lines.
    /// Picks whose stock is gone drop out, and the kept ones are the new instances with current
    /// quantities.
    /// </summary>
    protected async Task RefreshSelectedLines()
    {
        var tcs = new TaskCompletionSource<bool>();

        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                var selectedSelectedLineId = SelectedSelectedLine?.Id;

                // A copy is taken before Clear so the old Ids remain available for matching.
                var lines = new ObservableCollection<DocumentLine>(SelectedLines);

                SelectedLines.Clear();

                // Add lines that were previously selected
                foreach (var line in AvailableLines)
                {
                    if (lines.Any(l => l.Id == line.Id))
                    {
                        SelectedLines.Add(line);
                    }
                }

                // Remove selected lines from available lines
                foreach (var line in SelectedLines)
                {
                    // Removing here keeps each line in exactly one of the two lists.
                    AvailableLines.Remove(line);
                }

                if (selectedSelectedLineId != null)
                {
                    SelectedSelectedLine = SelectedLines.FirstOrDefault(l => l.Id == selectedSelectedLineId);
                }

                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        });

        await tcs.Task; // Wait for UI update to complete
    }

    #endregion

    #region RelayCommands

    /// <summary>
    /// Moves the highlighted available line to the picked lines, and does nothing when no line is
    /// highlighted.
    /// </summary>
    [RelayCommand]
    public async Task DoubleClick()
    {
        if (SelectedAvailableLine == null)
        {
            return;
        }

        SelectedLines.Add(SelectedAvailableLine);
        AvailableLines.Remove(SelectedAvailableLine);

        await Task.CompletedTask;
    }

    /// <summary>
    /// Opens a modal reprint dialog for the terminal's document type, printer and report, offering
    /// the current destinations with the selected one as default.
    /// </summary>
    [RelayCommand]
    public void Reprint()
    {
        var viewModel = new ReprintDocumentViewModel(
            documentType: _msDocumentType!,

            printer: _terminal!.DocumentPrinter,
            reportFile: _terminal!.DocumentReport,

            warehouses: DestinationLocations.ToList(),
            defaultWarehouse: SelectedDestinationLocation);

        // The dialog is built through a factory from the service locator, and ShowDialog blocks
        // until the dialog closes.
        var factory = ServiceLocator.GetRequiredService<Func<ReprintDocumentViewModel, IReprintDocumentDialog>>();
        var dialog = factory(viewModel);
        dialog.ShowDialog();
    }

    #endregion

    /// <summary>
    /// Checks the same conditions as CanSave, but shows a message for the first one that fails, in
    /// the order origin, destination, lines, then date and time.
    /// </summary>
    protected bool Validate()
    {
        if (SelectedOriginLocation == null)
        {
            _messageDialogManager.Show(
                messageBoxText: $"Pavilhao origem vazio ou inválido",
                caption: "Erro validação");
            return false;
        }

        if (SelectedDestinationLocation == null)
        {
            _messageDialogManager.Show(
                messageBoxText: $"Armazem destino vazio ou inválido",
                caption: "Erro validação");
            return false;
        }

        if (SelectedLines.Count == 0)
        {
            _messageDialogManager.Show(
                messageBoxText: $"Sem Items selecionados",
                caption: "Erro validação");
            return false;
        }

        if (SelectedDate == null || SelectedTime == null)
        {
            _messageDialogManager.Show(
                messageBoxText: $"Data ou hora vazia ou inválida",
                caption: "Erro validação");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validation runs again even though CanSave gates the command, because the command can still
    /// be invoked directly.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSave))]
    public async Task Save()
    {
        if (!Validate())
        {
            return;
        }

        // Example: a selected date whose time part is midnight plus a selected time of 14:30 gives
        // that day at 14:30 as the dispatch date, while Date records the moment of saving.
        var document = new Document
        {
            SeriesId = _terminalSeries!.Id,
            Series = _terminalSeries,
            DocumentTypeId = _msDocumentType!.Id,
            DocumentType = _msDocumentType,
            DocumentStatusId = _closedDocumentStatus!.Id,
            Date = DateTime.Now,
            DispatchDate = SelectedDate!.Value.Date + SelectedTime!.Value,
            DestinationLocationId = SelectedDestinationLocation!.Id,
            OriginLocationId = SelectedOriginLocation!.Id
        };

        var documentLines = new List<DocumentLine>();
        foreach (var documentLine in SelectedLines)
        {
            // Each new line copies the product, UOM and quantity of the picked stock, numbered in
            // order.
            var line = new DocumentLine
            {
                LineNumber = documentLines.Count + 1,
                ProductId = documentLine.ProductId,
                UOMId = documentLine.UOMId,
                Quantity = documentLine.Quantity
            };
            // The stock moves through the line's allocations, from the origin to the destination.
            line.DocumentLineAllocations = documentLine.DocumentLineAllocations.Select(a => new DocumentLineAllocation { ProductId = a.ProductId, ProductPackagingId = a.ProductPackagingId, Quantity = a.Quantity, UOMId = a.UOMId, Lot = a.Lot, LotId = a.LotId, OriginHandlingUnitId = a.OriginHandlingUnitId, DestinationHandlingUnitId = a.DestinationHandlingUnitId, OriginLocationId = document.OriginLocationId, DestinationLocationId = document.DestinationLocationId }).ToList();

            // Line numbers follow the order of SelectedLines and start at 1.
            documentLines.Add(line);
        }
        document.DocumentLines = documentLines;

        document = await _documentService.SaveDocumentAsync(
            document);

        // Picked lines are dropped instead of returned to AvailableLines, so they leave the screen
        // once saved.
        SelectedLines.Clear();

        _messageDialogManager.Show(
            messageBoxText: $"Sucesso",
            caption: "Documento criado");
    }

    /// <summary>
    /// Checks the same conditions as Validate without showing messages, so the save command is
    /// disabled in exactly the cases Validate would reject.
    /// </summary>
    public bool CanSave()
    {
        // The user is not checked here, even though changing it re-evaluates this method.
        return SelectedOriginLocation != null && SelectedDestinationLocation != null && SelectedLines.Count > 0
            && SelectedDate != null && SelectedTime != null;
    }
}
