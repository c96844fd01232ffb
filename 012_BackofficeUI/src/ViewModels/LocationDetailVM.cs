/*
 * Backs a location detail screen: it loads lookup lists of top-level parent locations, location
 * types and countries, then either prepares a blank record or loads an existing one into a
 * LocationModel. It also exposes commands to save, create, duplicate, delete and move through
 * records. Lookups must finish before any record is built, because record setup replaces type,
 * parent and country with the matching instances from those lists. The chosen type drives which
 * fields are visible and which validation rules apply. Whenever LocationModel is replaced, the new
 * model gets a PropertyChanged subscription so that later type changes re-run the visibility
 * rules.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DotNext;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Interfaces;
using System.Text;
using System.Windows;
using Shared.Data.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.ViewModels
{
    public partial class LocationDetailVM : ObservableObject
    {
        private readonly ICountryService _countryService;
        private readonly ILocationService _locationService;
        private readonly ILocationTypeService _locationTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// The source generator turns each field into a property named with a capital letter, such
        /// as ParentVisible, that raises change notifications. RefreshVisibilities sets all of
        /// these properties.
        /// </summary>
        [ObservableProperty] public Visibility parentVisible;
        [ObservableProperty] public Visibility addressVisible;
        [ObservableProperty] public Visibility eggProducerCodeVisible;
        [ObservableProperty] public Visibility packingCentreCodeVisible;

        public bool IsNew => !LocationModel.Id.HasValue;

        /// <summary>
        /// Replacing LocationModel re-checks whether Duplicate and Delete can run and raises a
        /// change for IsNew. Changes made inside the same model instance do not trigger these
        /// updates.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        [NotifyPropertyChangedFor(nameof(IsNew))]
        private LocationModel locationModel = new LocationModel();
        /// <summary>
        /// Bound lookup sources. Each refresh method assigns a new list instance so that the change
        /// actually reaches the view.
        /// </summary>
        [ObservableProperty] public List<Location> parentLocations = new List<Location>();
        [ObservableProperty] public List<LocationType> locationTypes = new List<LocationType>();
        [ObservableProperty] public List<Country> countries = new List<Country>();


        [ObservableProperty] public Visibility warehouseFunctionsVisible = Visibility.Collapsed;

        public LocationDetailVM(Guid? locationId = null)
        {
            this._countryService = ServiceLocator.GetRequiredService<ICountryService>();
            this._locationService = ServiceLocator.GetRequiredService<ILocationService>();
            this._locationTypeService = ServiceLocator.GetRequiredService<ILocationTypeService>();
            this._messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            this._uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            // Runs without being awaited, so the constructor returns before any data has arrived.
            // InitializeAsync catches its own exceptions and shows them in a dialog.
            _ = InitializeAsync(locationId);

        }

        private async Task InitializeAsync(Guid? locationId)
        {
            try
            {
                // Must complete before a record is set up: PrepareNewLocation and
                // LoadLocationAsync call First on these lists, which throws
                // InvalidOperationException when nothing matches. The catch below reports that
                // error.
                await RefreshDataAsync();

                if (!locationId.HasValue)
                {
                    PrepareNewLocation();
                }
                else
                {
                    await LoadLocationAsync(locationId.Value);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao carregar local: {ex.Message}", "Local",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        protected async Task RefreshDataAsync()
        {
            // The three refreshes start at the same time, and each one does its list work through
            // the UI thread helper.
            await Task.WhenAll(
                 RefreshParentLocations(),
                 RefreshLocationTypes(),
                 RefreshCountries()
            );
        }

        protected async Task RefreshParentLocations()
        {

            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                ParentLocations.Clear();
                // Only locations without a parent are offered as parents, so the hierarchy here is
                // at most two levels deep.
                List<Location> locations = (await _locationService.GetAllAsync())
                    .Where(l => !l.ParentId.HasValue)
                    .ToList();

                // Saves the current parent's Id before the list is rebuilt. The selection is then
                // restored by Id, because the old object will not be in the new list.
                Guid? selectedParentId = null;

                if (LocationModel.Parent is not null)
                {
                    selectedParentId = LocationModel.Parent.Id;
                }

                LocationModel.Parent = null;

                foreach (Location l in locations)
                {
                    ParentLocations.Add(l);
                }

                // A fresh copy is needed here: the generated setter skips notification when the
                // new value equals the old one, and for List that comparison is by reference.
                // Assigning the same, already mutated list would not update the binding.
                ParentLocations = new List<Location>(ParentLocations);

                if (selectedParentId is not null)
                {
                    // Selects the new instance with the same Id. For example, if the old parent
                    // had Id X and X is still top-level, the X object from the new list is
                    // selected. If X is gone, FirstOrDefault returns null and the parent ends up
                    // cleared.
                    LocationModel.Parent = ParentLocations.FirstOrDefault(u => u.Id == selectedParentId);
                }
            });
        }



        protected async Task RefreshLocationTypes()
        {

            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Works the same way as RefreshParentLocations: save the selected Id, clear it,
                // repopulate, swap in a new list, and re-select by Id.
                LocationTypes.Clear();

                List<LocationType> locationTypes = await _locationTypeService.GetAllAsync();

                Guid? selectedLocationTypeId = null;

                if (LocationModel.Type is not null)
                {
                    selectedLocationTypeId = LocationModel.Type.Id;
                }

                LocationModel.Type = null;

                foreach (LocationType l in locationTypes)
                {
                    LocationTypes.Add(l);
                }

                LocationTypes = new List<LocationType>(LocationTypes);



                if (selectedLocationTypeId is not null)
                {
                    LocationModel.Type = LocationTypes.FirstOrDefault(u => u.Id == selectedLocationTypeId);
                }
            });


        }

        protected async Task RefreshCountries()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>

            {
                // Works the same way as the other refreshes, applied to the selected country.
                Countries.Clear();

                List<Country> countries = await _countryService.GetAllAsync();

                Guid? selecteCountryId = null;

                if (LocationModel.Country is not null)
                {
                    selecteCountryId = LocationModel.Country.Id;
                }

                LocationModel.Country = null;

                foreach (Country c in countries)
                {
                    Countries.Add(c);
                }

                Countries = new List<Country>(Countries);

                if (selecteCountryId is not null)
                {
                    LocationModel.Country = Countries.FirstOrDefault(u => u.Id == selecteCountryId);
                }
            });
        }

        protected void PrepareNewLocation()
        {
            LocationModel = new LocationModel();
            // Requires at least one root type and a country whose Iso2 is "PT" in the loaded
            // lists; otherwise First throws.
            LocationModel.Type = LocationTypes.First(l => l.IsRoot);
            LocationModel.Country = Countries.First(c => c.Iso2 == "PT");

            RefreshVisibilities();

            // Subscribes to the new model so that choosing a different type updates the visible
            // fields.
            LocationModel.PropertyChanged += LocationModel_PropertyChanged;
        }

        private void DuplicateLocation()
        {
            Location clone = LocationModel.GetLocation();
            // Clearing Id makes the copy count as new. IsNew becomes true, Duplicate and Delete
            // are disabled, and Save will create a record. Code is blanked, and the name gets a
            // suffix, for example "Armazem" becomes "Armazem (copia)".
            clone.Id = null;
            clone.Code = string.Empty;
            clone.Name = clone.Name + " (copia)";

            LocationModel = new LocationModel(clone);
            RefreshVisibilities();

            LocationModel.PropertyChanged += LocationModel_PropertyChanged;
        }

        protected async Task LoadLocationAsync(Guid locationId)
        {
            Location? location = await _locationService.FindByIdAsync(locationId);
            if (location == null)
            {
                throw new Exception("Local não encontrado");
            }

            // Swaps each navigation for the instance held in the matching lookup list so the
            // selectors can find it. Each referenced type, parent and country must be in those
            // lists; for a parent, that means a top-level location, or First throws.
            if (location.TypeId.HasValue)
            {
                location.Type = LocationTypes.First(l => l.Id == location.TypeId);
            }

            if (location.ParentId.HasValue)
            {
                location.Parent = ParentLocations.First(l => l.Id == location.ParentId);
            }

            if (location.CountryId.HasValue)
            {
                location.Country = Countries.First(c => c.Id == location.CountryId);
            }

            LocationModel = new LocationModel(location);

            RefreshVisibilities();

            LocationModel.PropertyChanged += LocationModel_PropertyChanged;
        }

        private void LocationModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LocationModel.Type))
            {
                RefreshVisibilities();
            }
        }

        /// <summary>
        /// With no type selected, the defaults treat the record as a root: parent hidden, address
        /// shown, all other optional sections hidden.
        /// </summary>
        protected void RefreshVisibilities()
        {
            bool isRootLocation = true;
            bool producesEggs = false;
            bool hasStock = false;
            bool isPackingCentre = false;

            if (LocationModel.Type is not null)
            {
                isRootLocation = LocationModel.Type.IsRoot;
                producesEggs = LocationModel.Type.ProducesEggs;
                hasStock = LocationModel.Type.HasStock;
                // Only the type Code "packing_centre" counts as a packing centre; Validate tests
                // the same value.
                isPackingCentre = LocationModel.Type.Code == "packing_centre";
            }

            // Example: a type with IsRoot false and HasStock true shows the parent field and
            // warehouse functions and hides the address.
            ParentVisible = isRootLocation ? Visibility.Collapsed : Visibility.Visible;
            AddressVisible = isRootLocation ? Visibility.Visible : Visibility.Collapsed;
            EggProducerCodeVisible = producesEggs ? Visibility.Visible : Visibility.Collapsed;
            PackingCentreCodeVisible = isPackingCentre ? Visibility.Visible : Visibility.Collapsed;
            WarehouseFunctionsVisible = hasStock ? Visibility.Visible : Visibility.Collapsed;

        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, showing one dialog for it. The
        /// type-based rules match the fields that RefreshVisibilities shows.
        /// </summary>
        protected bool Validate()
        {
            if (string.IsNullOrWhiteSpace(LocationModel.Name))
            {
                _messageDialogManager.Show($"Nome inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);

                return false;
            }

            if (LocationModel.Type is null)
            {
                _messageDialogManager.Show($"Tipo inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            // Only non-root types need a parent.
            if (!LocationModel.Type.IsRoot && LocationModel.Parent is null)
            {
                _messageDialogManager.Show($"Local Pai inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (LocationModel.Type.ProducesEggs && !new EggProducerCodeValidator().Validate(LocationModel.EggProducerCode))
            {

                _messageDialogManager.Show($"Código Produtor inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);

                return false;
            }

            if (LocationModel.Type.Code == "packing_centre" && string.IsNullOrWhiteSpace(LocationModel.PackingCentreCode))
            {
                _messageDialogManager.Show($"Código Centro Classificação inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);

                return false;
            }

            if (LocationModel.Type.HasStock)
            {
                // For stock-holding types, Code must have 1 to 5 characters, both ends included.
                // "ARM01" passes; "ARM001" (6 characters) fails, and so does an all-whitespace
                // code.
                if (string.IsNullOrWhiteSpace(LocationModel.Code) || !LocationModel.Code.Length.IsBetween(1.Enclosed(), 5.Enclosed()))
                {
                    _messageDialogManager.Show($"Código inválido ou vazio", "Erro Validação",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }
            }

            return true;
        }

        [RelayCommand]
        public async Task Save()
        {
            if (!Validate())
            {
                return;
            }

            Location location = LocationModel.GetLocation();

            // The message is chosen before saving, while Id still tells apart an update from a new
            // record.
            string message = location.Id.HasValue ? "Registo Atualizado!" : "Registo Criado!";

            try
            {
                location = await _locationService.SaveAsync(location);

                // Reloads using the Id that the service returned, so a new record now carries its
                // assigned Id and re-enables Duplicate and Delete. The code assumes the returned
                // location has an Id.
                await LoadLocationAsync(location.Id!.Value);

                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                StringBuilder errorMessageBuilder = new StringBuilder();

                // Follows the InnerException chain and writes one line per message, outermost
                // first.
                while (ex != null)
                {
                    errorMessageBuilder.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show("Erro: " + errorMessageBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            PrepareNewLocation();
        }

        /// <summary>
        /// Re-evaluated whenever LocationModel is replaced, through NotifyCanExecuteChangedFor.
        /// </summary>
        protected bool CanDuplicate()
        {
            // Only a saved record can be duplicated.
            return LocationModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateLocation();
        }


        protected bool CanDelete()
        {
            // Only a saved record can be deleted.
            return LocationModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Anything other than a Yes answer cancels the deletion.
            if (_messageDialogManager.Show("Tem a certeza que quer apagar este local?",
                    "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question) != MessageDialogResult.Yes)
            {
                return;
            }

            try
            {
                await _locationService.DeleteAsync(LocationModel.GetLocation());
                // After a successful delete the screen switches to a blank new record. If the
                // delete fails, the current record stays loaded.
                PrepareNewLocation();

            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao apagar local: {ex.Message}", "Apagar Local",
                    MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }


        [RelayCommand]
        private async Task First()
        {
            Location? firstLocation = await _locationService.GetFirstAsync();

            // Skips the reload when the first record is already the one shown. A null result
            // leaves the screen unchanged.
            if (firstLocation is not null && firstLocation.Id != LocationModel.Id)
            {
                await LoadLocationAsync(firstLocation.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task Next()
        {
            // An unsaved record has no position to move from, so nothing happens.
            if (!LocationModel.Id.HasValue)
            {
                return;
            }

            Location? nextLocation = await _locationService.GetNextAsync(LocationModel.Id.Value);

            // A null result or the same Id leaves the current record in place.
            if (nextLocation is not null && nextLocation.Id != LocationModel.Id!.Value)
            {
                await LoadLocationAsync(nextLocation.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (!LocationModel.Id.HasValue)
            {
                return;
            }

            // Works like Next, but in the other direction.
            Location? previousLocation = await _locationService.GetPreviousAsync(LocationModel.Id.Value);

            if (previousLocation is not null && previousLocation.Id != LocationModel.Id!.Value)
            {
                await LoadLocationAsync(previousLocation.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task Last()
        {
            Location? lastLocation = await _locationService.GetLastAsync();

            // Works like First: no reload when the last record is already loaded or none is
            // returned.
            if (lastLocation is not null && lastLocation.Id != LocationModel.Id)
            {
                await LoadLocationAsync(lastLocation.Id!.Value);
            }
        }
    }
}
