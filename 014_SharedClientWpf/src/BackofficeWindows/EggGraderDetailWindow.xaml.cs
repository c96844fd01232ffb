/*
 * Loads, edits and saves one egg grader record in a window that is its own data context, with
 * bound properties and commands generated by the MVVM toolkit attributes. The constructor resolves
 * the services and then starts loading without awaiting it. Loading fetches location types, grader
 * types and packing centres first, because the grader's type and location are then looked up in
 * those lists, and only then loads the grader. Production system rows, product mapping rows and
 * the track group lane grid are built from the loaded EggGraderModel, which all commands share.
 * Save checks the form, then code uniqueness, folds the grid and product rows into the entity,
 * saves it and reloads it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Client.Wpf.Common;
using Shared.Client.Wpf.Models;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Shared.Client.Wpf.BackofficeWindows
{
    /// <summary>
    /// Interaction logic for EggGraderDetailWindow.xaml
    /// </summary>
    [ObservableObject]
    public partial class EggGraderDetailWindow : BackofficeWindow
    {
        #region Variables
        /// <summary>
        /// Each service is resolved once in the constructor from the ServiceLocator and reused by
        /// every load and command.
        /// </summary>
        private readonly IEggGraderService _eggGraderService;
        private readonly IEggGraderTypeService _eggGraderTypeService;
        private readonly IEggGraderProductionSystemMappingService _eggGraderProductionSystemMappingService;
        private readonly IEggProductionSystemService _eggProductionSystemService;
        private readonly ILocationService _locationService;
        private readonly ILocationTypeService _locationTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Set by RefreshDataAsync and null until it completes; RefreshPackingCentresAsync and
        /// AddHenHouses return early while their type is null.
        /// </summary>
        private LocationType? _henHouseLocationType = null;
        private LocationType? _packingCenterLocationType = null;

        [ObservableProperty]
        private ObservableCollection<EggGraderType> eggGraderTypes = new();

        [ObservableProperty]
        private ObservableCollection<Location> packingCenters = new();

        /// <summary>
        /// A view over the same PackingCenters collection, so refilling that collection with Clear
        /// and Add also updates this grouped view.
        /// </summary>
        [ObservableProperty]
        private ListCollectionView packingCenterView;

        /// <summary>
        /// Get-only and rebuilt in place with Clear and Add, so bindings keep the same collection
        /// instance across rebuilds.
        /// </summary>
        public ObservableCollection<TrackGroupLaneMappingViewModel> TrackGroupLaneMappings { get; } = new();

        /// <summary>
        /// Replaced with a new instance on each load, including the reload after Save; each new
        /// instance gets the PropertyChanged handler at the end of LoadEggGraderAsync.
        /// </summary>
        [ObservableProperty]
        private EggGraderModel eggGraderModel = new EggGraderModel();

        [ObservableProperty]
        private ObservableCollection<EggGraderProductionSystemMappingModel> eggGraderProductionSystemMappings = new();

        [ObservableProperty]
        private ObservableCollection<EggGraderProductMappingModel> eggGraderProductMappings = new();

        /// <summary>
        /// Each change of the selected laying house re-evaluates CanRemoveHenHouse, so the remove
        /// command is only enabled while a row is selected.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveHenHouseCommand))]
        private EggGraderLayingHouse selectedLayingHouse = null;
        #endregion

        #region Constructors
        public EggGraderDetailWindow(Guid eggGraderId)
        {
            // The XAML must be built before the DataContext is set, so its bindings attach to this
            // window's generated properties.
            InitializeComponent();

            DataContext = this;

            // Init Services
            _eggGraderService = ServiceLocator.GetRequiredService<IEggGraderService>();
            _eggGraderTypeService = ServiceLocator.GetRequiredService<IEggGraderTypeService>();
            _eggGraderProductionSystemMappingService = ServiceLocator.GetRequiredService<IEggGraderProductionSystemMappingService>();
            _locationService = ServiceLocator.GetRequiredService<ILocationService>();
            _locationTypeService = ServiceLocator.GetRequiredService<ILocationTypeService>();
            _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            // Init
            PackingCenterView = new ListCollectionView(PackingCenters);
            // Groups packing centres by their Parent property; RefreshPackingCentresAsync includes
            // Parent in the query so each item has a value to group on.
            PackingCenterView.GroupDescriptions.Add(new PropertyGroupDescription("Parent"));

            // Not awaited, so an exception thrown during loading, such as a missing egg grader,
            // does not reach the caller of the constructor. It is shown to the user instead.
            InitializeAsync(eggGraderId).ContinueWith(
                t => _messageDialogManager.Show("Erro: " + t.Exception!.GetBaseException().Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error),
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnFaulted,
                TaskScheduler.FromCurrentSynchronizationContext());
        }
        #endregion

        #region Init
        /// <summary>
        /// The order matters: lookups first, then an existence check, then the full load. Any
        /// exception faults the returned task, and the constructor's continuation shows its base
        /// message.
        /// </summary>
        private async Task InitializeAsync(Guid eggGraderId)
        {
            // Load lookup data
            await RefreshDataAsync();

            // Check if egg grader exists
            var eggGrader = await _eggGraderService.FindByIdAsync(eggGraderId);
            // A missing grader is caught here, before the heavier query with all its includes.
            if (eggGrader is null)
            {
                throw new Exception("Classificadora não encontrada");
            }

            // Load Egg Grader
            await LoadEggGraderAsync(eggGraderId);
        }

        public async Task RefreshDataAsync()
        {
            var locationTypes = await _locationTypeService.GetAllAsync();
            // First throws if no location type with this code exists, which faults initialization
            // and reaches the error dialog.
            _henHouseLocationType = locationTypes.First(lt => lt.Code == "egg_production_site");
            _packingCenterLocationType = locationTypes.First(lt => lt.Code == "packing_centre");

            // Both refreshes run at the same time; each one changes its bound collection through
            // the UI thread helper.
            await Task.WhenAll(
                RefreshEggGraderTypesAsync(),
                RefreshPackingCentresAsync()
            );
        }

        protected async Task RefreshEggGraderTypesAsync()
        {
            // The collection is bound to the UI, so clearing and filling it happens on the UI
            // thread.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var eggGraderTypes = await _eggGraderTypeService.GetAllAsync();
                EggGraderTypes.Clear();
                foreach (var eggGraderType in eggGraderTypes)
                {
                    EggGraderTypes.Add(eggGraderType);
                }
            });
        }

        protected async Task RefreshPackingCentresAsync()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Without the packing centre type there is no filter, so the list is left as it
                // was.
                if (_packingCenterLocationType is null) return;
                var filter = new LocationFilter
                {
                    TypeId = _packingCenterLocationType.Id
                };

                // Parent is loaded with each location because PackingCenterView groups by it.
                var includes = new[] { nameof(Location.Parent) };
                var packingCenters = await _locationService.GetAllAsync(filter, includes);
                PackingCenters.Clear();
                foreach (var packingCenter in packingCenters)
                {
                    PackingCenters.Add(packingCenter);
                }
            });
        }

        /// <summary>
        /// Each include is a navigation path string, with dotted entries loading nested entities
        /// such as each product mapping's Product.
        /// </summary>
        protected async Task LoadEggGraderAsync(Guid eggGraderId)
        {
            var includes = new[]
            {
                // Egg Grader Info
                nameof(EggGrader.EggGraderType),
                nameof(EggGrader.EggGraderProducts),
                nameof(EggGrader.EggGraderProductMappings),
                nameof(EggGrader.EggGraderProductMappings) + "." + nameof(EggGraderProductMapping.Product),
                nameof(EggGrader.EggGraderProductMappings) + "." + nameof(EggGraderProductMapping.EggGraderProduct),
                nameof(EggGrader.Location),
                nameof(EggGrader.LayingHouses),
                nameof(EggGrader.LayingHouses) + "." + nameof(EggGraderLayingHouse.Location),
            };

            var eggGrader = await _eggGraderService.FindByIdAsync(eggGraderId, includes);
            if (eggGrader is null)
            {
                throw new Exception("Classificadora não encontrada");
            }

            // All later steps read this new model, so it must be assigned before the mapping rows
            // and the grid are built.
            EggGraderModel = new EggGraderModel(eggGrader);

            // Finalize EggGraderModel mappings
            if (EggGraderModel.EggGraderTypeId is not null) EggGraderModel.EggGraderType = EggGraderTypes.FirstOrDefault(a => a.Id == EggGraderModel.EggGraderTypeId);
            // The grader type and location are replaced with instances taken from the already
            // loaded lists; if an id is not found there, the property becomes null.
            if (EggGraderModel.LocationId is not null) EggGraderModel.Location = PackingCenters.FirstOrDefault(a => a.Id == EggGraderModel.LocationId);

            // Production system rows need EggGraderModel.Id, and product rows reuse
            // EggGraderModel.EggGraderProductMappings, so both run after the model is assigned.
            await RefreshEggGraderProductionSystemMappingsAsync();
            await RefreshEggGraderProductMappingsAsync();

            // The first grid build uses the mappings saved on the grader.
            RefreshTrackGroupLaneMappings(EggGraderModel.TrackGroupLaneMappings);

            // The handler is attached only after the first grid build, so that build is not
            // triggered a second time by it.
            EggGraderModel.PropertyChanged += EggGraderModel_PropertyChanged;
        }

        private void EggGraderModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A change to either count rebuilds the grid, carrying over the current selections
            // keyed by track group number.
            if (e.PropertyName == nameof(EggGraderModel.NumLanes) || e.PropertyName == nameof(EggGraderModel.NumTracks))
            {
                RefreshTrackGroupLaneMappings(GetSelectedTrackGroupLaneMappings());
            }
        }

        /// <summary>
        /// Produces track group number mapped to the selected lane items; groups with no selected
        /// lane are left out, so an empty grid gives an empty dictionary.
        /// </summary>
        protected Dictionary<int, List<string>> GetSelectedTrackGroupLaneMappings()
        {
            return TrackGroupLaneMappings
                .Where(m => m.Lanes.Any(l => l.IsSelected))
                .ToDictionary(m => m.TrackGroup.TrackGroupNum, m => m.Lanes.Where(lane => lane.IsSelected).Select(lane => lane.Item).ToList());
        }

        /// <summary>
        /// Pairs tracks into groups numbered from 0. For example, NumTracks = 5 gives group 0 = {1,
        /// 2}, group 1 = {3, 4} and group 2 = {5}. NumTracks of 0 or less gives an empty grid. Each
        /// group gets NumLanes lanes.
        /// </summary>
        protected void RefreshTrackGroupLaneMappings(Dictionary<int, List<string>> delectedTrackGroupLaneMappings)
        {
            TrackGroupLaneMappings.Clear();

            var trackGroupsCount = 0;
            for (int i = 1; i <= EggGraderModel.NumTracks; i += 2)
            {
                int track1 = i;
                int track2 = i + 1;
                TrackGroupViewModel trackGroup;

                // With an odd track count the last group holds a single track.
                if (track2 <= EggGraderModel.NumTracks)
                {
                    trackGroup = new TrackGroupViewModel(trackGroupsCount, new List<int> { track1, track2 });
                }
                else
                {
                    trackGroup = new TrackGroupViewModel(trackGroupsCount, new List<int> { track1 });
                }

                // A group with no entry in the given dictionary starts with no lanes selected.
                var selectedLanes = delectedTrackGroupLaneMappings.ContainsKey(trackGroupsCount) ? delectedTrackGroupLaneMappings[trackGroupsCount] : new List<string>();
                TrackGroupLaneMappings.Add(new TrackGroupLaneMappingViewModel(trackGroup, EggGraderModel.NumLanes, selectedLanes));

                trackGroupsCount++;
            }
        }

        /// <summary>
        /// Builds one row per egg production system, with the grader's saved string id for that
        /// system, or an empty string where none is saved.
        /// </summary>
        protected async Task RefreshEggGraderProductionSystemMappingsAsync() => await _uiThreadHelper.RunOnUIThreadAsync(
            async () =>
            {
                EggGraderProductionSystemMappings.Clear();

                var eggProductionSystems = await _eggProductionSystemService.GetAllAsync();

                // check if Egg Grader is already Saved
                var currentEggGraderProductionSystemMappings = new List<EggGraderProductionSystemMapping>();
                // An unsaved grader has no Id, so all rows start with an empty string id.
                if (EggGraderModel.Id is not null)
                {
                    // Fetch Current Egg Grader Production System Mappings
                    var eggGraderProductionSystemMappings = await _eggGraderProductionSystemMappingService.GetByEggGraderIdAsync((Guid)EggGraderModel.Id);

                    currentEggGraderProductionSystemMappings = eggGraderProductionSystemMappings!;
                }

                // Map Each Egg Production Systems
                var eggProductionSystemMappings = eggProductionSystems.Select(eps => new EggGraderProductionSystemMappingModel
                {
                    EggProductionSystemId = (Guid)eps.Id!,
                    EggProductionSystemName = eps.Name,
                    EggGraderStringId = currentEggGraderProductionSystemMappings.FirstOrDefault(egpsm => egpsm.EggProductionSystemId == eps.Id)?.EggGraderStringId ?? string.Empty,
                });

                // ToList runs the query once before rows are added to the bound collection.
                foreach (var eggProductionSystemMapping in eggProductionSystemMappings.ToList())
                {
                    EggGraderProductionSystemMappings.Add(eggProductionSystemMapping);
                }
            });

        /// <summary>
        /// Builds one row per product of the "packagedegg" product type. A product that already has
        /// a mapping reuses that model; otherwise a new row with no grader product is created.
        /// Mappings whose product is not in the query result get no row.
        /// </summary>
        protected async Task RefreshEggGraderProductMappingsAsync() => await _uiThreadHelper.RunOnUIThreadAsync(
            async () =>
            {
                EggGraderProductMappings.Clear();

                // Fetch Egg Products
                var productType = (await _productTypeService.GetAllAsync()).First(pt => pt.Code == "packagedegg");
                // Limits the product query to the single product type found above; First throws if
                // no type has that code.
                var filter = new ProductFilter
                {
                    ProductTypeIds = new List<Guid> { productType.Id!.Value }
                };
                var products = await _productService.GetAllAsync(filter);


                // Map Each Egg Product
                var eggProductMappings = products.Select(p => EggGraderModel.EggGraderProductMappings?.FirstOrDefault(egpm => egpm.ProductId == p.Id) ?? new EggGraderProductMappingModel
                {
                    Product = p,
                    EggGraderProduct = null,
                });

                foreach (var eggProductMapping in eggProductMappings.ToList())
                {
                    EggGraderProductMappings.Add(eggProductMapping);
                }
            });
        #endregion

        #region EggGraderProduct
        /// <summary>
        /// Receives the row as the command parameter. The search dialog's selection is written to
        /// that row, and a cancelled dialog leaves the row unchanged.
        /// </summary>
        [RelayCommand]
        private void EggGraderProductSearch(EggGraderProductMappingModel eggGraderProductMappingModel)
        {
            if (eggGraderProductMappingModel is null) return;

            var window = new TerminalDialogs.EggGraderProductSearchDialog(null);

            var result = window.ShowDialog();
            // ShowDialog returns a nullable bool; only true together with a non-null Result goes
            // on.
            if (result is null || result == false || window.Result is null)
            {
                return;
            }

            eggGraderProductMappingModel.EggGraderProduct = window.Result;
        }

        [RelayCommand]
        private void EggGraderProductClear(EggGraderProductMappingModel eggGraderProductMappingModel)
        {
            if (eggGraderProductMappingModel is null) return;
            // A row without a grader product is left out of the mappings when Save runs.
            eggGraderProductMappingModel.EggGraderProduct = null;
        }
        #endregion

        #region LayingHouses
        [RelayCommand]
        private void AddHenHouses()
        {
            if (_henHouseLocationType is null)
            {
                return;
            }
            // Locations that are already linked are excluded from the dialog; each laying house
            // must have a LocationId, or Value throws here.
            var excludedLocationsIds = EggGraderModel.LayingHouses.Select(lh => lh.LocationId!.Value).ToList();

            var window = new LocationMultiSelectWindow(new LocationFilter
            {
                TypeId = _henHouseLocationType.Id,
                ExcludedIds = excludedLocationsIds
            }, null);

            var result = window.ShowDialog();
            if (result is null || result == false || window.Result is null || window.Result.Count == 0)
            {
                return;
            }

            // Locations that are already in the list are skipped again here, so the dialog result
            // cannot add duplicates.
            foreach (var location in window.Result)
            {
                // Double check if location exists in List
                if (EggGraderModel.LayingHouses.Any(lh => lh.LocationId == location.Id))
                {
                    continue;
                }

                var eggGraderLayingHouse = new EggGraderLayingHouse()
                {
                    LocationId = location.Id,
                    Location = location
                };

                EggGraderModel.LayingHouses.Add(eggGraderLayingHouse);
            }
        }

        [RelayCommand(CanExecute = nameof(CanRemoveHenHouse))]
        private void RemoveHenHouse()
        {
            if (SelectedLayingHouse is null)
            {
                return;
            }

            // The selected row is removed only from the in-memory model; it is persisted when Save
            // runs.
            EggGraderModel.LayingHouses.Remove(SelectedLayingHouse);
        }

        private bool CanRemoveHenHouse()
        {
            return SelectedLayingHouse is not null;
        }
        #endregion

        #region Save
        /// <summary>
        /// The checks run in order and the first failure shows its message and stops, so the user
        /// sees only one problem at a time.
        /// </summary>
        private bool Validate()
        {
            if (string.IsNullOrWhiteSpace(EggGraderModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            // The machine number must be positive; zero is treated as empty.
            if (EggGraderModel.MachineNumber <= 0)
            {
                _messageDialogManager.Show("Nº Máquina inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(EggGraderModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A grader found with the same code counts as a duplicate unless it is this record. A new
        /// record has a null Id, so any match fails.
        /// </summary>
        protected async Task<bool> ValidateDatabase()
        {
            // Check if EggGrader Code already exists
            var eggGrader = await _eggGraderService.FindByCodeAsync(EggGraderModel.Code);
            if (eggGrader is not null && eggGrader.Id != EggGraderModel.Id)
            {
                _messageDialogManager.Show("Código já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        [RelayCommand]
        private async Task Save()
        {
            // Validation
            if (!Validate())
            {
                return;
            }

            // The database check sits inside the try, so a failed query is shown by the same error
            // dialog as a failed save.
            try
            {
                if (!await ValidateDatabase())
                {
                    return;
                }

                // The grid selections are written back into the model before it is turned into an
                // entity.
                EggGraderModel.TrackGroupLaneMappings = GetSelectedTrackGroupLaneMappings();

                var eggGrader = EggGraderModel.GetEggGrader();

                // Only rows with a chosen grader product are saved as product mappings.
                eggGrader.EggGraderProductMappings = EggGraderProductMappings
                    .Where(egpm => egpm.EggGraderProduct is not null)
                    .Select(egpm => egpm.GetEggGraderProductMapping())
                    .ToList();

                // The message is chosen before saving, while a null Id still marks a new record.
                string message = eggGrader.Id is null ? "Registo Criado!" : "Registo Atualizado!";

                // Save Egg Grader
                eggGrader = await _eggGraderService.SaveAsync(eggGrader);

                // Update Binding
                await LoadEggGraderAsync(eggGrader.Id!.Value);

                // After the save the record is reloaded by the returned Id, so every binding shows
                // the stored state; this message shows only if both steps succeed.
                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                // Gathers the message of each exception in the chain, outer first, one per line.
                var sb = new StringBuilder();
                while (ex is not null)
                {
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show("Erro: " + sb?.ToString(), "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }
        #endregion

        #region Cancel/Close
        [RelayCommand]
        private void Cancel()
        {
            // Setting DialogResult closes the window and makes ShowDialog return false to its
            // caller.
            DialogResult = false;
        }
        #endregion

        #region Browse
        [RelayCommand]
        private void BrowseExport()
        {
            // Browse returns null when the dialog is cancelled, which leaves the current path
            // unchanged.
            var path = Browse(EggGraderModel.ExportPath);
            if (path is null)
            {
                return;
            }

            EggGraderModel.ExportPath = path;
        }

        [RelayCommand]
        private void BrowseImport()
        {
            var path = Browse(EggGraderModel.ImportPath);
            if (path is null)
            {
                return;
            }

            EggGraderModel.ImportPath = path;
        }

        /// <summary>
        /// The dialog opens at the given folder if it exists, and otherwise at the Computer special
        /// folder; the chosen folder is returned, or null when cancelled.
        /// </summary>
        private string? Browse(string? path)
        {
            // Default computer
            string initialPath = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);

            // Use the current path if it exists
            if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
                initialPath = path;

            // Create dialog
            var dialog = new OpenFolderDialog
            {
                Title = "Selecione a pasta",
                InitialDirectory = initialPath
            };

            // Show dialog
            bool? result = dialog.ShowDialog();

            // ShowDialog gives a nullable bool, so both false and null count as cancelled.
            if (result != true)
                return null;

            return dialog.FolderName;
        }
        #endregion
    }
}
