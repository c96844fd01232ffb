/*
 * Drives a WPF screen that builds a transport document moving handling units from a stock location
 * under the terminal's building to a stock location outside the origin's building. The constructor
 * resolves services from the service locator, subscribes to entity change events so lookup lists
 * reload, and starts InitializeAsync. InitializeAsync loads the document type and status, the
 * terminal and its building, then the lists, and picks defaults. Selecting an origin reloads its
 * handling units and the destination list, and units move between the available and selected lists
 * by commands, grid double clicks or scanned text. Save validates the selections, turns each
 * selected unit's stock levels into document lines with allocations, then saves, syncs and prints
 * the document.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Reporting.Interfaces;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Client.Wpf.Helper;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

using Shared.Client.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class TransportViewModel : ObservableObject
    {
        private readonly IEntityEventStore _entityEventStore;
        private readonly IDocumentSynchronizer _documentSynchronizer;
        private readonly DocumentPrintingService _documentPrintingService;
        private readonly SessionManager _sessionManager;
        private readonly IUserService _userService;
        private readonly IDocumentLineService _documentLineService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IDocumentService _documentService;
        private readonly IDriverService _driverService;
        private readonly IEmployeeService _employeeService;
        private readonly IHandlingUnitService _handlingUnitService;
        private readonly IInventoryService _inventoryService;
        private readonly ILocationService _locationService;
        private readonly ILogger<TransportViewModel> _logger;
        private readonly ILotService _lotService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IReportFileService _reportFileService;
        private readonly ISeriesService _seriesService;
        private readonly ITerminalService _terminalService;
        private readonly IVehicleService _vehicleService;

        /// <summary>
        /// RefreshTerminal fills _terminal, _terminalSeries and _terminalBuilding. Save takes the
        /// series from them, and printing and Reprint take the printer, report and copy count from
        /// _terminal.
        /// </summary>
        private TerminalModel _terminal;
        private Series _terminalSeries;
        /// <summary>
        /// Holds the building that origins are listed under: the terminal's own location, or that
        /// location's parent when it has one (see RefreshTerminal).
        /// </summary>
        private Location _terminalBuilding;
        /// <summary>
        /// True only while RefreshOriginLocations refills the origin list, which makes
        /// OnSelectedOriginLocationChanged ignore the null and restored values it sets.
        /// </summary>
        private bool _refreshingOriginLocations;
        /// <summary>
        /// _gtDocumentType and _inTransitDocumentStatus are looked up once by code in
        /// InitializeAsync and reused for every saved document.
        /// </summary>
        private DocumentType _gtDocumentType;
        private User _user;
        private DocumentStatus _inTransitDocumentStatus;

        /// <summary>
        /// The [ObservableProperty] fields generate public properties such as
        /// SelectedOriginLocation. Their setters raise change notification and call the matching
        /// partial On...Changed methods further down.
        /// </summary>
        [ObservableProperty] public Location selectedOriginLocation;
        [ObservableProperty] public Location selectedDestinationLocation;

        [ObservableProperty] public Driver selectedDriver;
        [ObservableProperty] public Vehicle selectedVehicle;
        [ObservableProperty] public DateTime? selectedDate;
        [ObservableProperty] public TimeSpan? selectedTime;
        [ObservableProperty] public Employee selectedEmployee;

        [ObservableProperty] public ObservableCollection<Employee> employees = new ObservableCollection<Employee>();
        [ObservableProperty] public ObservableCollection<Location> originLocations = new ObservableCollection<Location>();
        /// <summary>
        /// The view sources group locations by their parent's name, which is why the location
        /// queries include Parent. Each view source is bound to the collection object set in the
        /// constructor, so the lists are refilled in place with Clear and Add; assigning a new
        /// collection would leave the view on the old one.
        /// </summary>
        [ObservableProperty] private CollectionViewSource originLocationsView;
        [ObservableProperty] public ObservableCollection<Location> destinationLocations = new ObservableCollection<Location>();
        [ObservableProperty] private CollectionViewSource destinationLocationsView;
        [ObservableProperty] public ObservableCollection<Driver> drivers = new ObservableCollection<Driver>();
        [ObservableProperty] public ObservableCollection<Vehicle> vehicles = new ObservableCollection<Vehicle>();

        /// <summary>
        /// Changing either highlighted unit re-evaluates whether SelectCurrent or UnselectCurrent
        /// can run. The select-all commands depend on list counts instead and are handled by the
        /// CollectionChanged hooks in the constructor.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SelectCurrentCommand))]
        public HandlingUnit? selectedAvailableHandlingUnit;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(UnselectCurrentCommand))]
        public HandlingUnit? selectedSelectedHandlingUnit;

        /// <summary>
        /// The commands and the barcode scan move a unit by removing it from one list and adding it
        /// to the other. After a reload, RefreshSelectedLines restores that split.
        /// </summary>
        [ObservableProperty] public ObservableCollection<HandlingUnit> availableHandlingUnits = new ObservableCollection<HandlingUnit>();
        [ObservableProperty] public ObservableCollection<HandlingUnit> selectedHandlingUnits = new ObservableCollection<HandlingUnit>();

        /// <summary>
        /// Collects scanner text between carriage returns for ProcessText.
        /// </summary>
        private string _buffer = string.Empty;
        private List<DocumentStatus> _documentStatuses = new List<DocumentStatus>();

        /// <summary>
        /// Moves the available unit whose LabelCode equals the scanned text exactly into the
        /// selected list. A code that matches nothing, including one already selected, is ignored
        /// without a message, and with duplicate label codes only the first match moves.
        /// </summary>
        public void ProcessBarcode(string lpnToMove)
        {
            HandlingUnit? hu = AvailableHandlingUnits.FirstOrDefault(l => l.LabelCode == lpnToMove);
            if (hu != null)
            {
                AvailableHandlingUnits.Remove(hu);
                SelectedHandlingUnits.Add(hu);
            }
        }

        /// <summary>
        /// Text ending in a carriage return ends a scan. The buffered text is taken and the buffer
        /// reset before the lookup, so a failed lookup never carries into the next scan. For chunks
        /// "AB", "12" and "\r", the buffer reaches "AB12" and that code is processed.
        /// </summary>
        public void ProcessText(string text)
        {
            if (text.EndsWith('\r'))
            {
                var completeBarcode = _buffer;
                _buffer = string.Empty;
                ProcessBarcode(completeBarcode);
            }
            else
            {
                _buffer += text;
            }
        }

        /// <summary>
        /// Wires the change handlers and view sources and sets the dispatch date and time to now.
        /// It then starts InitializeAsync without waiting for it, so the lists fill in after
        /// construction returns and any load error is reported by InitializeAsync itself.
        /// </summary>
        public TransportViewModel()
        {
            _entityEventStore = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IEntityEventStore>();
            _documentSynchronizer = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IDocumentSynchronizer>();
            _documentPrintingService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<DocumentPrintingService>();
            _sessionManager = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<SessionManager>();
            _userService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IUserService>();
            _documentLineService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IDocumentLineService>();
            _documentStatusService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IDocumentStatusService>();
            _documentTypeService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _documentService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IDocumentService>();
            _driverService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IDriverService>();
            _employeeService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IEmployeeService>();
            _handlingUnitService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IHandlingUnitService>();
            _inventoryService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IInventoryService>();
            _locationService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<ILocationService>();
            _logger = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<ILogger<TransportViewModel>>();
            _lotService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<ILotService>();
            _messageDialogManager = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _seriesService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<ISeriesService>();
            _terminalService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<ITerminalService>();
            _vehicleService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IVehicleService>();
            _reportFileService = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<IReportFileService>();


            // Terminal changes are acted on only for the terminal this screen loaded. Until
            // RefreshTerminal has run, _terminal is null and every terminal event is ignored.
            _entityEventStore.RegisterHandler<EntityChangedEvent<Terminal>>(async (evt) =>
            {
                if (_terminal == null || _terminal.Id != evt.Entity.Id)
                {
                    return;
                }
                await RefreshTerminal();
            });

            // Any document change can add or remove units at the origin. The order matters:
            // RefreshSelectedLines matches the kept selection against the freshly loaded available
            // list. Run first, it would find none of the selected units there and would empty the
            // selection.
            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Document>>(async (evt) =>
            {
                await RefreshAvailableHandlingUnits();
                await RefreshSelectedLines();
            });

            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Location>>(async (evt) =>
            {
                await RefreshLocations();
            });

            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Driver>>(async (evt) =>
            {
                await RefreshDrivers();
            });

            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Vehicle>>(async (evt) =>
            {
                await RefreshVehicles();
            });

            _entityEventStore.RegisterHandler<EntitiesChangedEvent<Employee>>(async (evt) =>
            {
                await RefreshEmployees();
            });

            // Add and Remove don't reassign these properties, so the select-all and unselect-all
            // commands are re-evaluated on every collection change instead.
            AvailableHandlingUnits.CollectionChanged += (s, e) =>
            {
                SelectAllCommand.NotifyCanExecuteChanged();
            };

            SelectedHandlingUnits.CollectionChanged += (s, e) =>
            {
                UnselectAllCommand.NotifyCanExecuteChanged();
            };

            OriginLocationsView = new CollectionViewSource();
            OriginLocationsView.GroupDescriptions.Add(new PropertyGroupDescription("Parent.Name"));
            OriginLocationsView.Source = OriginLocations;


            DestinationLocationsView = new CollectionViewSource();
            DestinationLocationsView.GroupDescriptions.Add(new PropertyGroupDescription("Parent.Name"));
            DestinationLocationsView.Source = DestinationLocations;

            // Save combines these two into the document's DispatchDate.
            SelectedDate = DateTime.Today;
            SelectedTime = DateTime.Now.TimeOfDay;

            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Order matters here. The terminal must load before RefreshData, because origin locations
        /// are queried under _terminalBuilding. Destinations and units depend on the selected
        /// origin, which is still null during RefreshData, so those lists stay empty until the
        /// first origin is assigned below. Any failure, for example First throwing on a missing
        /// "GT" type or "in_transit" status, is logged and shown in a dialog, and the rest of the
        /// setup is skipped.
        /// </summary>
        private async Task InitializeAsync()
        {
            try
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                _gtDocumentType = documentTypes.First(d => d.Code == "GT");

                _documentStatuses = await _documentStatusService.GetAllAsync();
                _inTransitDocumentStatus = _documentStatuses.First(ds => ds.Code == "in_transit");

                await RefreshEmployees();
                await RefreshTerminal();
                await RefreshData();

                // Each assignment fires its change method. The origin loads units and
                // destinations, and the driver may pick its own vehicle.
                SelectedOriginLocation = OriginLocations.FirstOrDefault();
                SelectedDestinationLocation = DestinationLocations.FirstOrDefault();
                SelectedDriver = Drivers.FirstOrDefault();
                SelectedVehicle = Vehicles.FirstOrDefault();

                // The session's user must exist. Otherwise the exception stops setup before an
                // employee is chosen, and the catch below shows its message.
                User? user = await _userService.FindByIdAsync(_sessionManager.UserId!.Value);
                if (user == null)
                {
                    throw new Exception("Utilizador não encontrado");
                }
                _user = user;

                // Prefers the employee linked to the logged-in user, else the first in the list.
                // Either assignment runs OnSelectedEmployeeChanged, which can replace the driver
                // chosen above with that employee's driver.
                Employee? employee = Employees.FirstOrDefault(e => e.UserId == _user.Id);
                if(employee != null)
                {
                    SelectedEmployee = employee;
                }
                else {
                    SelectedEmployee = Employees.FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erro - StockEntryViewModel.InitializeAsync");
                _messageDialogManager.Show(ex.Message, "Erro - TransportViewModel.InitializeAsync", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// Runs on the UI thread and reloads the terminal, its series and its location by the
        /// session's terminal id. The building lookup climbs one level only: a terminal placed in a
        /// location with parent P gets P as its building, and a location without a parent is its
        /// own building. A parent id that finds no location throws.
        /// </summary>
        protected async Task RefreshTerminal()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                Terminal? terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
                _terminal = new TerminalModel(terminal);

                Series? terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);
                _terminalSeries = terminalSeries;
                Location? terminalBuilding = await _locationService.FindByIdAsync(_terminal.LocationId!.Value);
                _terminalBuilding = terminalBuilding;

                if (_terminalBuilding.ParentId.HasValue)
                {
                    Location? building = await _locationService.FindByIdAsync(_terminalBuilding.ParentId.Value);
                    if (building == null)
                    {
                        throw new Exception("Edificio não encontrado");
                    }
                    _terminalBuilding = building;
                }
            });
        }

        /// <summary>
        /// Starts the location, driver, vehicle and handling-unit reloads together and completes
        /// when all four have. A failure in any of them reaches the caller through Task.WhenAll.
        /// </summary>
        protected async Task RefreshData()
        {
            await Task.WhenAll(
                RefreshLocations(),
                RefreshDrivers(),
                RefreshVehicles(),
                RefreshAvailableHandlingUnits()
            );
        }

        /// <summary>
        /// Reloads drivers in place and keeps the current driver by Id, swapping the old instance
        /// for the new one with that Id. If that driver is gone, the selection stays null. Setting
        /// a non-null driver runs OnSelectedDriverChanged, so a refresh can also reset the vehicle
        /// to the driver's own.
        /// </summary>
        protected async Task RefreshDrivers()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var updatedCollection = await _driverService.GetAllAsync();
                Guid? selectedDriverId = null;
                if (SelectedDriver != null)
                {
                    selectedDriverId = SelectedDriver.Id;
                }

                Drivers.Clear();
                foreach (var item in updatedCollection)
                {
                    Drivers.Add(item);
                }

                SelectedDriver = null;
                if (selectedDriverId != null)
                {
                    SelectedDriver = Drivers.FirstOrDefault(p => p.Id == selectedDriverId);
                }
            });
        }

        /// <summary>
        /// Same keep-by-Id reload as RefreshDrivers, for vehicles; a vanished vehicle leaves
        /// SelectedVehicle null.
        /// </summary>
        protected async Task RefreshVehicles()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var updatedCollection = await _vehicleService.GetAllAsync();
                Guid? selectedVehicleId = null;
                if (SelectedVehicle != null)
                {
                    selectedVehicleId = SelectedVehicle.Id;
                }

                Vehicles.Clear();
                foreach (var item in updatedCollection)
                {
                    Vehicles.Add(item);
                }

                SelectedVehicle = null;
                if (selectedVehicleId != null)
                {
                    SelectedVehicle = Vehicles.FirstOrDefault(p => p.Id == selectedVehicleId);
                }
            });
        }

        /// <summary>
        /// Same keep-by-Id reload, for employees. Restoring the employee runs
        /// OnSelectedEmployeeChanged again, which reselects that employee's driver if there is one,
        /// replacing a driver picked by hand.
        /// </summary>
        protected async Task RefreshEmployees()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var updatedCollection = await _employeeService.GetAllAsync();
                Guid? selectedEmployeeId = null;
                if (SelectedEmployee != null)
                {
                    selectedEmployeeId = SelectedEmployee.Id;
                }

                Employees.Clear();
                foreach (var item in updatedCollection)
                {
                    Employees.Add(item);
                }

                SelectedEmployee = null;
                if (selectedEmployeeId != null)
                {
                    SelectedEmployee = Employees.FirstOrDefault(p => p.Id == selectedEmployeeId);
                }
            });
        }

        /// <summary>
        /// Origin and destination lists reload together. The destination list is filtered by
        /// whichever origin is selected when that reload runs.
        /// </summary>
        protected async Task RefreshLocations()
        {
            await Task.WhenAll(
                RefreshOriginLocations(),
                RefreshDestinationLocations()
            );
        }

        /// <summary>
        /// Lists locations with stock directly under the terminal's building, with Parent loaded
        /// for grouping, so RefreshTerminal must have run first.
        /// </summary>
        protected async Task RefreshOriginLocations()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                string[]? includes = ["Parent"];
                var updatedCollection = await _locationService.GetAllAsync(new LocationFilter() { HasStock = true, ParentId = _terminalBuilding.Id }, includes: includes);
                Guid? selectedOriginLocationId = null;
                if (SelectedOriginLocation != null)
                {
                    selectedOriginLocationId = SelectedOriginLocation.Id;
                }

                // The combo box writes null back while the list is refilled; the origin that is
                // still listed is restored without discarding the chosen units.
                _refreshingOriginLocations = true;
                OriginLocations.Clear();
                foreach (var item in updatedCollection)
                {
                    OriginLocations.Add(item);
                }

                SelectedOriginLocation = null;
                if (selectedOriginLocationId != null)
                {
                    SelectedOriginLocation = OriginLocations.FirstOrDefault(p => p.Id == selectedOriginLocationId);
                }
                _refreshingOriginLocations = false;

                // The flag also silenced the change when the old origin vanished. So the change
                // method is called here by hand, which clears the selected units and reloads units
                // and destinations for a null origin. When the old origin is still listed, nothing
                // is called and the chosen units stay.
                if (selectedOriginLocationId != null && SelectedOriginLocation == null)
                {
                    OnSelectedOriginLocationChanged(null!, null!);
                }
            });
        }

        /// <summary>
        /// Lists stock locations that pass the CanReceiveEggs filter, minus those in the origin's
        /// building. The building is the origin's parent, or the origin itself when it has none. An
        /// origin under building B hides every location whose parent is B, the origin included, and
        /// with no origin the list stays empty.
        /// </summary>
        protected async Task RefreshDestinationLocations()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
              
                DestinationLocations.Clear();

                if (SelectedOriginLocation == null)
                {
                    return;
                }

                var buildingId = SelectedOriginLocation.ParentId ?? SelectedOriginLocation.Id;

                string[]? includes = ["Parent"];
                var updatedCollection = (await _locationService.GetAllAsync(new LocationFilter() { HasStock = true, CanReceiveEggs = true },includes: includes)).Where(l => l.ParentId != buildingId).ToList();
              
                Guid? selectedDestinationLocationId = null;
                if (SelectedDestinationLocation != null)
                {
                    selectedDestinationLocationId = SelectedDestinationLocation.Id;
                }

                // The selection is cleared before refilling and then restored by Id. If the old
                // destination is gone, the first listed becomes the default, or null when the list
                // is empty.
                SelectedDestinationLocation = null;

                DestinationLocations.Clear();
                foreach (var item in updatedCollection)
                {
                    DestinationLocations.Add(item);
                }

                if (selectedDestinationLocationId != null)
                {
                    SelectedDestinationLocation = DestinationLocations.FirstOrDefault(p => p.Id == selectedDestinationLocationId);
                }

                if (SelectedDestinationLocation == null)
                {
                    SelectedDestinationLocation = DestinationLocations.FirstOrDefault();
                }
            });
        }

        /// <summary>
        /// Loads the units at the selected origin; with no origin, the available list is emptied.
        /// The highlighted unit is kept by Id when it is still present. Units already in the
        /// selected list come back here too, and RefreshSelectedLines is what takes them out again.
        /// </summary>
        protected async Task RefreshAvailableHandlingUnits()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                if (SelectedOriginLocation == null)
                {
                    AvailableHandlingUnits.Clear();
                    return;
                }

                var updatedCollection = await _inventoryService.GetHandlingUnitsInLocationAsync(SelectedOriginLocation.Id!.Value);
                Guid? selectedAvailableHandlingUnitId = null;
                if (SelectedAvailableHandlingUnit != null)
                {
                    selectedAvailableHandlingUnitId = SelectedAvailableHandlingUnit.Id;
                }

                AvailableHandlingUnits.Clear();
                foreach (var item in updatedCollection)
                {
                    AvailableHandlingUnits.Add(item);
                }

                if (selectedAvailableHandlingUnitId != null)
                {
                    SelectedAvailableHandlingUnit = AvailableHandlingUnits.FirstOrDefault(l => l.Id == selectedAvailableHandlingUnitId);
                }

                SelectAllCommand.NotifyCanExecuteChanged();
            });
        }

        /// <summary>
        /// Rebuilds the selection from the freshly loaded available list. Each available unit whose
        /// Id was selected before moves across as the new instance, and selected units no longer at
        /// the origin drop out. With units 1, 2 and 3 available and 2 and 4 selected, the available
        /// list ends with 1 and 3 and the selection with 2 only.
        /// </summary>
        protected async Task RefreshSelectedLines()
        {
            await UIThreadHelper.RunOnUIThreadAsync(async () =>
            {
                Guid? selectedSelectedHandlingUnitId = null;
                if (SelectedSelectedHandlingUnit != null)
                {
                    selectedSelectedHandlingUnitId = SelectedSelectedHandlingUnit.Id;
                }

                var existingSelectedHUsIds = new ObservableCollection<HandlingUnit>(SelectedHandlingUnits);


                SelectedHandlingUnits.Clear();
                foreach (var line in AvailableHandlingUnits)
                {
                    if (existingSelectedHUsIds.Any(l => l.Id == line.Id))
                    {
                        SelectedHandlingUnits.Add(line);
                    }
                }

                // Only AvailableHandlingUnits is modified in this loop, so iterating
                // SelectedHandlingUnits is unaffected.
                foreach(var line in SelectedHandlingUnits)
                {
                    AvailableHandlingUnits.Remove(line);
                }
                if (selectedSelectedHandlingUnitId != null)
                {
                    SelectedSelectedHandlingUnit = SelectedHandlingUnits.FirstOrDefault(l => l.Id == selectedSelectedHandlingUnitId);
                }
            });
        }

        /// <summary>
        /// A new origin discards the selection, because those units came from the old origin, then
        /// starts the unit and destination reloads without awaiting them. This is skipped while
        /// RefreshOriginLocations refills the list.
        /// </summary>
        partial void OnSelectedOriginLocationChanged(Location oldValue, Location newValue)
        {
            if (_refreshingOriginLocations)
            {
                return;
            }

            SelectedHandlingUnits.Clear();
            RefreshAvailableHandlingUnits();
            RefreshDestinationLocations();
        }

        /// <summary>
        /// Picks the driver's own vehicle when the driver has one and it is in the loaded list;
        /// otherwise the current vehicle is left as it is.
        /// </summary>
        partial void OnSelectedDriverChanged(Driver value)
        {
            if (value == null)
            {
                return;
            }

            if (!value.VehicleId.HasValue)
            {
                return;
            }

            Vehicle? vehicle = Vehicles.FirstOrDefault(v => v.Id == value.VehicleId);
            if (vehicle != null)
            {
                SelectedVehicle = vehicle;
            }
        }

        /// <summary>
        /// Picks the first driver linked to the new employee, if any; with no match the driver is
        /// left unchanged. Through OnSelectedDriverChanged this can change the vehicle too.
        /// </summary>
        partial void OnSelectedEmployeeChanged(Employee value)
        {
            if (value == null)
            {
                return;
            }

            Driver? driver = Drivers.FirstOrDefault(d => d.EmployeeId == value.Id);
            if (driver != null)
            {
                SelectedDriver = driver;
            }
        }

        /// <summary>
        /// Moves every available unit to the selection in list order, one at a time. Each Remove
        /// shrinks the list until FirstOrDefault returns null, and each step raises
        /// CollectionChanged, which updates both select-all commands.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSelectAll))]
        public void SelectAll()
        {
            while (true)
            {
                HandlingUnit? item = AvailableHandlingUnits.FirstOrDefault();
                if (item == null)
                {
                    break;
                }

                SelectedHandlingUnits.Add(item);
                AvailableHandlingUnits.Remove(item);
            }
        }

        public bool CanSelectAll()
        {
            return AvailableHandlingUnits.Count > 0;
        }

        /// <summary>
        /// Mirror of SelectAll: moves every selected unit back, appending each after the units
        /// already available.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanUnselectAll))]
        public void UnselectAll()
        {
            while (true)
            {
                HandlingUnit? item = SelectedHandlingUnits.FirstOrDefault();
                if (item == null)
                {
                    break;
                }

                AvailableHandlingUnits.Add(item);
                SelectedHandlingUnits.Remove(item);
            }
        }

        public bool CanUnselectAll()
        {
            return SelectedHandlingUnits.Count > 0;
        }

        /// <summary>
        /// Moves the highlighted unit and highlights the one that took its place, or the new last
        /// one when the last was moved. With five units and index 3 moved, index 3 now holds the
        /// old fifth unit; moving index 4 of five gives Min(4, 3) = 3. When the list empties,
        /// newIndex is -1 and nothing new is highlighted.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanSelectCurrent))]
        public void SelectCurrent()
        {
            if (SelectedAvailableHandlingUnit == null)
            {
                return;
            }

            var currentIndex = AvailableHandlingUnits.IndexOf(SelectedAvailableHandlingUnit);
            SelectedHandlingUnits.Add(SelectedAvailableHandlingUnit);
            AvailableHandlingUnits.Remove(SelectedAvailableHandlingUnit);

            var newIndex = Math.Min(currentIndex, AvailableHandlingUnits.Count - 1);
            if (newIndex >= 0)
            {
                SelectedAvailableHandlingUnit = AvailableHandlingUnits[newIndex];
            }
        }

        public bool CanSelectCurrent()
        {
            return SelectedAvailableHandlingUnit != null;
        }

        /// <summary>
        /// Mirror of SelectCurrent for the selected list; the unit goes to the end of the available
        /// list.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanUnselectCurrent))]
        public void UnselectCurrent()
        {
            if (SelectedSelectedHandlingUnit == null)
            {
                return;
            }

            var currentIndex = SelectedHandlingUnits.IndexOf(SelectedSelectedHandlingUnit);
            AvailableHandlingUnits.Add(SelectedSelectedHandlingUnit);
            SelectedHandlingUnits.Remove(SelectedSelectedHandlingUnit);

            var newIndex = Math.Min(currentIndex, SelectedHandlingUnits.Count - 1);
            if (newIndex >= 0)
            {
                SelectedSelectedHandlingUnit = SelectedHandlingUnits[newIndex];
            }
        }

        public bool CanUnselectCurrent()
        {
            return SelectedSelectedHandlingUnit != null;
        }

        /// <summary>
        /// Double clicks reuse the single-unit commands, which return early when nothing is
        /// highlighted.
        /// </summary>
        [RelayCommand]
        public void AvailableGridDoubleClick()
        {
            SelectCurrent();
        }
        [RelayCommand]
        public void SelectedGridDoubleClick()
        {
            UnselectCurrent();
        }

        /// <summary>
        /// Opens a modal reprint dialog built by a factory taken from the service locator. It
        /// passes the "GT" document type, the terminal's printer and report, and the current
        /// destination list and choice.
        /// </summary>
        [RelayCommand]
        public async Task Reprint()
        {
            ReprintDocumentViewModel reprintDocumentViewModel = new ReprintDocumentViewModel(_gtDocumentType, _terminal.DocumentPrinter, _terminal.DocumentReport, DestinationLocations.ToList(), SelectedDestinationLocation);
            Func<ReprintDocumentViewModel, IReprintDocumentDialog> dialogFactory = Shared.DI.Infrastructure.ServiceLocator.GetRequiredService<Func<ReprintDocumentViewModel, IReprintDocumentDialog>>();
            dialogFactory(reprintDocumentViewModel).ShowDialog();
        }

        /// <summary>
        /// Checks the fields in a fixed order and shows only the first failure. Save relies on a
        /// true result before using its null-forgiving accesses on these selections.
        /// </summary>
        protected async Task<bool> Validate()
        {
            if (SelectedEmployee == null)
            {
                _messageDialogManager.Show("Funcionário vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return await Task.FromResult(false);
            }

            if (SelectedOriginLocation == null)
            {
                _messageDialogManager.Show("Pavilhao origem vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (SelectedDestinationLocation == null)
            {
                _messageDialogManager.Show("Armazem destino vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }
            if (SelectedDriver == null)
            {
                _messageDialogManager.Show("Motorista vazio ou inválido", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (SelectedVehicle == null)
            {
                _messageDialogManager.Show("Viatura vazia ou inválida", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (SelectedHandlingUnits.Count == 0)
            {
                _messageDialogManager.Show("Sem items selecionados", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (SelectedDate == null || SelectedTime == null)
            {
                _messageDialogManager.Show("Data ou hora vazia ou inválida", "Erro validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Saves a new document for the selected units, then syncs and prints it, and clears the
        /// selection once the document is saved.
        /// </summary>
        [RelayCommand]
        public async Task Save()
        {
            if (!await Validate())
            {
                return;
            }

            // The document takes the terminal's series, the "GT" type and the "in_transit" status
            // loaded at initialization. Date is the moment of saving, while DispatchDate is the
            // chosen day plus the chosen time: a day at midnight plus 14:30 gives 14:30 that day.
            Document document = new Document()
            {
                SeriesId = _terminalSeries.Id,
                Series = _terminalSeries,
                DocumentTypeId = _gtDocumentType.Id,
                DocumentType = _gtDocumentType,
                DocumentStatusId = _inTransitDocumentStatus.Id,
                Date = DateTime.Now,
                DispatchDate = SelectedDate!.Value.Date + SelectedTime!.Value,
                DestinationLocationId = SelectedDestinationLocation!.Id,
                OriginLocationId = SelectedOriginLocation!.Id,
                DriverId = SelectedDriver!.Id,
                VehicleId = SelectedVehicle!.Id,
                CreatedByEmployeeId = SelectedEmployee!.Id,
                CreatedByUserId = _user!.Id
            };

             
            List<DocumentLine> documentLines = new List<DocumentLine>();

            foreach (var hu in SelectedHandlingUnits)
            {
                var handlingUnitContents = await _inventoryService.GetStockLevelsAsync(new InventoryFilter()
                {
                    HandlingUnitId = hu.Id
                });

                // The lots of one unit are fetched in a single call, deduplicated by Id; stock
                // levels without a lot are left out.
                var lotIds = handlingUnitContents.Where(sl => sl.Lot != null).Select(sl => sl.Lot.Id.Value).Distinct().ToList();
                var lots = await _lotService.GetByIdsAsync(lotIds);

                // Groups one unit's stock levels by product. The line quantity is their sum and
                // its unit of measure is the first level's, so levels of 10 and 5 of one product
                // give a line of 15.
                foreach (var item in handlingUnitContents.GroupBy(c => c.Product.Id.Value).ToDictionary(g => g.Key, g => g.ToList()))
                {
                    var (productId, contents) = item;

                    var uomId = contents[0].UOM.Id.Value;

                    DocumentLine documentLine = new DocumentLine()
                    {
                        LineNumber = documentLines.Count + 1,
                        ProductId = productId,
                        UOMId = uomId,
                        Quantity = contents.Sum(c => c.Quantity)
                    };

                    // Each stock level becomes one allocation carrying its lot and quantity, with
                    // the same handling unit recorded as both origin and destination unit.
                    documentLine.DocumentLineAllocations = new();
                    foreach (var content in contents)
                    {
                        DocumentLineAllocation documentLineAllocation = new DocumentLineAllocation()
                        {
                            OriginLocationId = SelectedOriginLocation.Id,
                            DestinationLocationId = SelectedDestinationLocation.Id,
                            ProductId = content.Product.Id,
                            Quantity = content.Quantity,
                            Lot = content.Lot,
                            LotId = content.Lot?.Id,
                            OriginHandlingUnitId = content.HandlingUnit?.Id,
                            DestinationHandlingUnitId = content.HandlingUnit?.Id,
                            UOMId = content.UOM.Id,
                        };
                        if (content.Lot?.Id != null)
                        {
                            // The allocation's lay date is its lot's: the fetched lot, with its LayDate,
                            // replaces the stock level's when it is among those returned.
                            documentLineAllocation.Lot = lots.FirstOrDefault(l => l.Id == content.Lot.Id) ?? content.Lot;
                        }

                        documentLine.DocumentLineAllocations.Add(documentLineAllocation);
                    }

                    documentLines.Add(documentLine);
                }
            }

            document.DocumentLines = documentLines;

            // The returned document replaces the local one, because its Id is needed for syncing
            // and printing.
            document = await _documentService.SaveDocumentAsync(document);

           // The sync result is passed to the printing call as its last argument, which is true
           // when the sync did not succeed.
           var success =  await _documentSynchronizer.TrySyncDocument(document.Id!.Value);

            // Only printing is caught. A print error is logged and shown, but the selection is
            // still cleared and success reported, because the document is already saved. An error
            // while saving or syncing leaves the method before this point, with the selection
            // kept.
            try
            {
                await _documentPrintingService.PrintDocument(document.Id!.Value, _terminal.DocumentPrinter, _terminal.DocumentReport, _terminal.DocumentNumCopies, success == false);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erro impressão");
                _messageDialogManager.Show(ex.Message, "Erro impressão", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
            SelectedHandlingUnits.Clear();
            _messageDialogManager.Show("Documento criado com sucesso", "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Success);
        }
    }
}
