/*
 * A search dialog that lets the user pick an egg producer code from active, egg-producing
 * locations, optionally limited to one egg production system. Its services come from the
 * ServiceLocator. The constructor starts the load of product types and production systems. Each
 * refresh queries locations, keeps those with valid producer codes and groups them by code into
 * Items. Confirm turns the selected group into an EggSource in Result and sets DialogResult;
 * location change events from the entity event store also trigger a reload.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Data.Entities.Models;
using Shared.Client.Interfaces;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Wpf.Components;
using System.Collections.ObjectModel;

namespace Shared.Client.Wpf.TerminalDialogs
{
    [ObservableObject]
    public partial class ProductionEggProducerSearchDialog : TerminalDialog
    {
        /// <summary>
        /// Assigned only in Confirm, just before DialogResult is set, so it stays null when the
        /// dialog is cancelled.
        /// </summary>
        public EggSource Result; 

        private readonly IEggProductionSystemService _eggProductionSystemService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly ILocationService _locationService;
        private readonly ILotService _lotService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IProductTypeService _productTypeService;
        private readonly IUIThreadHelper _uiThreadHelper;


        /// <summary>
        /// Filled once in InitializeAsync from every system the service returns.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<EggProductionSystem> eggProductionSystems = new();

        /// <summary>
        /// A change runs OnSelectedEggProductionSystemChanged, which reloads Items; null means no
        /// system filter is applied.
        /// </summary>
        [ObservableProperty]
        public EggProductionSystem selectedEggProductionSystem;

        /// <summary>
        /// Loaded in InitializeAsync; Confirm looks up the "rawegg" type in this list.
        /// </summary>
        List<ProductType> _productTypes = new();

        /// <summary>
        /// Rebuilt on each refresh, with one entry per distinct egg producer code.
        /// </summary>
        public ObservableCollection<EggProducerItem> Items { get; } = new();

        [ObservableProperty]
        EggProducerItem selectedItem;


        /// <summary>
        /// Groups all locations that share one producer code; for locations named A and B,
        /// LocationNamesString gives "A, B".
        /// </summary>
        public class EggProducerItem
        {
            public required string EggProducerCode { get; init; }
            public required List<Location> Locations { get; init; }
            public string LocationNamesString => string.Join(", ", Locations.Select(l => l.Name));
        }


        public ProductionEggProducerSearchDialog(Guid eggProductionSystemId)
        {
            // Set before InitializeComponent so the XAML bindings resolve against the dialog's own
            // properties.
            DataContext = this;

            _eggProductionSystemService = ServiceLocator.GetRequiredService<IEggProductionSystemService>();
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _locationService = ServiceLocator.GetRequiredService<ILocationService>();
            _lotService = ServiceLocator.GetRequiredService<ILotService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            InitializeComponent();

            // Any location change reloads the list, so it follows edits made elsewhere.
            // The handler holds the dialog only weakly and does nothing once the dialog is closed.
            var weakSelf = new WeakReference<ProductionEggProducerSearchDialog>(this);
            var closed = false;
            Closed += (s, e) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<Location>>((evt) =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshDataAsync();
                }
            });

            // A constructor cannot await, so loading continues after it returns and the lists
            // start out empty.
            InitializeAsync(eggProductionSystemId);
        }

        async Task InitializeAsync(Guid eggProductionSystemId)
        {
            _productTypes = await _productTypeService.GetAllAsync();

            var systems = await _eggProductionSystemService.GetAllAsync();

            EggProductionSystems.Clear();

            foreach (var esystem in systems)
            {
                EggProductionSystems.Add(esystem);
            }

            // If no system has the given id, the selection stays null and the list then covers
            // every system's codes.
            SelectedEggProductionSystem = EggProductionSystems.FirstOrDefault(eps => eps.Id == eggProductionSystemId);


            // Covers the case where the selection stays null, since the setter then raises no
            // change and the change handler does not refresh.
            await RefreshDataAsync();
        }

        partial void OnSelectedEggProductionSystemChanged(EggProductionSystem oldValue, EggProductionSystem newValue)
        {
            RefreshDataAsync();
        }

        async Task RefreshDataAsync()
        {
            // Items is bound to the UI, so it is replaced on the UI thread.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var filter = new LocationFilter() { ProducesEggs = true, Active = true };

                // Also loads each location's Parent.
                var locations = await _locationService.GetAllAsync(filter, ["Parent"]);

                var eggProducerCodeValidator = new EggProducerCodeValidator();

                // Drops locations whose code EggProducerCodeValidator rejects.
                var filteredLocations = locations.Where(l => eggProducerCodeValidator.Validate(l.EggProducerCode));

                var filteredLocations2 = filteredLocations;

                if (SelectedEggProductionSystem != null)
                {
                    // Keeps codes whose first character equals the system Code as text. If
                    // Code.ToString() is "2", a code starting with "2" is kept and one starting
                    // with "3" is dropped.
                    filteredLocations2 = filteredLocations.Where(l => !string.IsNullOrEmpty(l.EggProducerCode) && l.EggProducerCode.Length > 0 && l.EggProducerCode.Substring(0, 1) == SelectedEggProductionSystem.Code.ToString());
                }

                // Each key is a distinct producer code mapped to all its locations, so each code
                // yields exactly one Item.
                var groupedDictionary = filteredLocations2
                    .GroupBy(l => l.EggProducerCode)
                    .ToDictionary(g => g.Key, g => g.ToList());


                // Cleared only after the query finishes, so the old entries stay visible while the
                // new ones load.
                Items.Clear();

                foreach (var item in groupedDictionary)
                {
                    Items.Add(new  EggProducerItem { EggProducerCode = item.Key, Locations = item.Value});
                }
            });
        }

        [RelayCommand]
        public void Cancel()
        {
            Close();
        }

        [RelayCommand]
        private async Task Confirm()
        {
            // With no selection the command does nothing and the dialog stays open.
            if (SelectedItem == null)
            {
                return;
            }

            // First throws if the loaded product types hold no "rawegg" entry.
            var rawEggProductType = _productTypes.First(pt => pt.Code == "rawegg");

            var filter = new ProductFilter()
            {
                EggProductionSystemId = SelectedEggProductionSystem?.Id,
                ProductTypeIds = new() { rawEggProductType.Id.Value }
            };


            var products = await _productService.GetAllAsync(filter);

            if(products.Count == 1)
            {
                var product = products.First();
            }

            var lotFilter = new LotFilter()
            {
            };          

            var result = await _lotService.GetAllAsync(lotFilter);


            // The first location of the chosen group stands for the whole code, and no supplier is
            // set for a production-location source.
            var eggSource = new EggSource()
            {
                EggSourceTypeCode = EggSourceTypeCode.ProductionLocation,
                EggProductionSystem = SelectedEggProductionSystem,
                Location = SelectedItem.Locations.First(),
                Supplier = null,
                EggProducerCode = SelectedItem.EggProducerCode
            };

            Result = eggSource;

            // Setting DialogResult closes a WPF window shown with ShowDialog and returns true to
            // the caller.
            DialogResult = true;
        }

        [RelayCommand]
        public async Task Refresh()
        {
            await RefreshDataAsync();
        }
      
        [RelayCommand]
        public void GridDoubleClick(Product selectedProduct)
        {
        }

        [RelayCommand]
        public async Task Search()
        {
            await RefreshDataAsync();
        }
    }
}
