/*
 * Backs an editor for one supplier record: it loads product types and countries, then either
 * prepares a blank supplier or loads an existing one by id, and binds everything through generated
 * observable properties and relay commands. SupplierModel holds the record being edited, while
 * SelectableProductTypes holds one check item per product type whose ticks are copied into the
 * supplier on save. Countries and product types must be filled before a supplier is loaded,
 * because loading matches the supplier's country and product type ids against those lists.
 * Commands cover VIES lookup, laying house rows, validation and saving, new, duplicate, delete,
 * and first/previous/next/last navigation, each reloading through LoadSupplierAsync.
 */
using Backoffice.Services;
using Backoffice.UI.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Services;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    public partial class SupplierDetailVM : ObservableObject
    {
        readonly ICountryService _countryService;
        readonly IMessageDialogManager _messageDialogManager;
        readonly IProductTypeService _productTypeService;
        readonly ISupplierService _supplierService;
        readonly IUIThreadHelper _uiThreadHelper;
        readonly VIESService _viesService;

        /// <summary>
        /// Changing the selected row re-evaluates whether RemoveSupplierLayingHouseCommand can run.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveSupplierLayingHouseCommand))]
        SupplierLayingHouseModel? selectedSupplierLayingHouse;

        /// <summary>
        /// Computed on each read with no backing field, so change notifications are raised by hand
        /// from the collection and item handlers below; true only while the product type with code
        /// "rawegg" is ticked.
        /// </summary>
        public bool SuppliesEggs =>
            SelectableProductTypes.Any(x => x.Item.Code == "rawegg" && x.IsSelected);
        /// <summary>
        /// Replacing the model re-evaluates Duplicate and Delete, which depend on whether the
        /// record has an Id.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        SupplierModel supplierModel = new();

        [ObservableProperty]
        public ObservableCollection<Country> countries = new();

        [ObservableProperty]
        public ObservableCollection<SelectableItem<ProductType>> selectableProductTypes = new();

        public SupplierDetailVM(Guid? supplierId = null)
        {
            _countryService = ServiceLocator.GetRequiredService<ICountryService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productTypeService = ServiceLocator.GetRequiredService<IProductTypeService>();
            _supplierService = ServiceLocator.GetRequiredService<ISupplierService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _viesService = ServiceLocator.GetRequiredService<VIESService>();

            // Subscribed before InitializeAsync runs so the items it adds get their IsSelected
            // handlers attached.
            SelectableProductTypes.CollectionChanged += SelectableProductTypes_CollectionChanged;

            // The task is not awaited, so the constructor returns before any data is loaded.
            // Exceptions thrown during loading, such as a missing supplier, do not reach the
            // caller; they are shown to the user in an error dialog.
            _ = InitializeAsync(supplierId);
        }

        /// <summary>
        /// Keeps IsSelected handlers in step with the items in the event args and refreshes
        /// SuppliesEggs, since adding or removing the egg type can change it.
        /// </summary>
        void SelectableProductTypes_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems is not null)
            {
                // Items must derive from ObservableObject; the casts below throw
                // InvalidCastException otherwise.
                foreach (SelectableItem<ProductType> item in e.OldItems)
                {
                    ((ObservableObject)item).PropertyChanged -= OnSelectableProductTypePropertyChanged;
                }
            }

            if (e.NewItems is not null)
            {
                foreach (SelectableItem<ProductType> item in e.NewItems)
                {
                    ((ObservableObject)item).PropertyChanged += OnSelectableProductTypePropertyChanged;
                }
            }

            OnPropertyChanged(nameof(SuppliesEggs));
        }

        void OnSelectableProductTypePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is null)
                return;

            // Any item's IsSelected change triggers a refresh, not only the egg type's, and
            // SuppliesEggs then recomputes its value.
            if (e.PropertyName == nameof(SelectableItem<ProductType>.IsSelected))
            {
                OnPropertyChanged(nameof(SuppliesEggs));
            }
        }
        #region Methods
        /// <summary>
        /// Order matters: product types and countries are loaded before the supplier, because
        /// PrepareNewSupplier picks a country from Countries and LoadSupplierAsync matches ids
        /// against both lists.
        /// </summary>
        private async Task InitializeAsync(Guid? supplierId)
        {
            try
            {
                var productTypes = await _productTypeService.GetAllAsync();

                SelectableProductTypes.Clear();

                foreach (var productType in productTypes)
                {
                    // Every product type starts unticked; the ticks are set later from the loaded
                    // supplier.
                    SelectableProductTypes.Add(new SelectableItem<ProductType>(productType, false));
                }

                await RefreshData();

                if (supplierId == null)
                {
                    PrepareNewSupplier();
                }
                else
                {
                    await LoadSupplierAsync(supplierId.Value);
                }
            }
            catch (Exception ex)
            {
                // Catches any failure along the way, including a missing supplier or no country
                // with code "PT", and reports it rather than rethrowing.
                _messageDialogManager.Show($"Erro ao carregar dados: {ex.Message}", "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        private async Task RefreshData()
        {
            // Awaits all list refreshes together; the array holds only the country refresh.
            await Task.WhenAll([
                RefreshCountries()
                ]);
        }

        private async Task RefreshCountries()
        {
            // Runs on the UI thread because Countries is an ObservableCollection that the view
            // binds to.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // The list is cleared before the fetch, so it stays empty while the service call
                // is awaited.
                Countries.Clear();
                var countries = await _countryService.GetAllAsync();

                foreach (var country in countries)
                {
                    Countries.Add(country);
                }

            });
        }

        private void PrepareNewSupplier()
        {
            // First throws InvalidOperationException if Countries has no entry with Iso2 "PT".
            SupplierModel = new SupplierModel
            {
                Country = Countries.First(x => x.Iso2 == "PT"),
                Active = true
            };

            foreach (var item in SelectableProductTypes)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Produces an unsaved copy: the null Id makes Save create a new record and disables
        /// Duplicate and Delete, and the cleared Code and VatNumber must be re-entered before
        /// Validate accepts it. The product type ticks are left as they were.
        /// </summary>
        private void DuplicateSupplier()
        {
            var supplier = SupplierModel.GetSupplier();

            supplier.Id = null;
            supplier.Name = supplier.Name + " (copia)";
            supplier.Code = String.Empty;
            supplier.VatNumber = String.Empty;

            SupplierModel = new SupplierModel(supplier);
        }

        private async Task LoadSupplierAsync(Guid supplierId)
        {
            // Navigation paths loaded with the supplier so its laying houses and product type
            // links are available here.
            string[] includeProperties = ["SupplierLayingHouses", "SupplierProductTypes", "SupplierProductTypes.ProductType"];

            var supplier = await _supplierService.FindByIdAsync(supplierId, includeProperties);

            if (supplier is null)
            {
                // Thrown to the caller; InitializeAsync and Save catch it, while the navigation
                // commands let it propagate.
                throw new Exception("Fornecedor não encontrado");
            }

            SupplierModel = new SupplierModel(supplier);

            if (SupplierModel.CountryId.HasValue)
            {
                // Swaps in the matching instance from Countries so the selected country is an
                // entry of the bound list; if none matches, Country becomes null.
                SupplierModel.Country = Countries
                    .FirstOrDefault(c => c.Id == SupplierModel.CountryId);
            }

            // Links with a null ProductTypeId are skipped, and a null link list gives an empty
            // set, leaving every product type unticked.
            var supplierProductTypeIds = supplier
                .SupplierProductTypes?
                .Select(spt => spt.ProductTypeId)
                .Where(id => id.HasValue)
                .Select(id => id!.Value)
                .ToHashSet() ?? new HashSet<Guid>();

            foreach (var item in SelectableProductTypes)
            {
                // Throws if a product type has a null Id.
                item.IsSelected = supplierProductTypeIds.Contains(item.Item.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task VatCheckVies()
        {
            // Without a country there is no ISO code to send, so the command does nothing and
            // shows no message.
            if (SupplierModel.Country is null)
                return;

            var result = await _viesService.TryCheckVatAsync(SupplierModel.Country.Iso2, SupplierModel.VatNumber);

            if (result is null)
            {
                _messageDialogManager.Show("Ocurreu um erro ao tentar obter os dados", "Erro VIES", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }
            else if (result.Name == "---")
            {
                _messageDialogManager.Show("Contribuinte inválido", "Dados VIES", MessageDialogButton.OK, MessageDialogIcon.Information);
                return;
            }
            else if (string.IsNullOrWhiteSpace(result.Name))
            {
                _messageDialogManager.Show("Dados não disponíveis no VIES", "Dados VIES", MessageDialogButton.OK, MessageDialogIcon.Information);
                return;
            }

            ViesConfirmationDialog viesConfirmationDialog = new ViesConfirmationDialog(
                result.VatNumber!, result.Name!, result.Address + Environment.NewLine + result.City + Environment.NewLine + result.PostalCode
                );

            var confirmationResult = viesConfirmationDialog.ShowDialog();

            // A null or false dialog result both count as declined, leaving the model untouched.
            if (confirmationResult is null || confirmationResult == false)
                return;

            // Only name and address fields are overwritten; the VAT number typed by the user is
            // kept.
            SupplierModel.Name = result.Name;
            SupplierModel.Address = result.Address;
            SupplierModel.City = result.City;
            SupplierModel.PostalCode = result.PostalCode;
        }


        [RelayCommand]
        private void AddSupplierLayingHouse()
        {
            // Adds an empty row; rows whose EggProducerCode is still blank are dropped when
            // saving.
            SupplierModel.SupplierLayingHouses.Add(new SupplierLayingHouseModel());
        }

        [RelayCommand(CanExecute = nameof(CanRemoveSupplierLayingHouse))]
        private void RemoveSupplierLayingHouse()
        {
            if (SelectedSupplierLayingHouse is not null)
                SupplierModel.SupplierLayingHouses.Remove(SelectedSupplierLayingHouse);
        }

        private bool CanRemoveSupplierLayingHouse()
        {
            return SelectedSupplierLayingHouse is not null;
        }

        /// <summary>
        /// Checks fields in the order Code, VAT number, Name and reports only the first failure.
        /// </summary>
        protected bool Validate()
        {
            if (string.IsNullOrWhiteSpace(SupplierModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            else if (string.IsNullOrWhiteSpace(SupplierModel.VatNumber))
            {
                _messageDialogManager.Show("Nº Contribuinte inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            else if (string.IsNullOrWhiteSpace(SupplierModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        protected async Task<bool> ValidateDatabase()
        {
            var existingSupplier = await _supplierService.FindByCodeAsync(SupplierModel.Code);

            // A code already used by this same record passes; for an unsaved supplier with a null
            // Id, any existing supplier with that code fails.
            if (existingSupplier is not null && existingSupplier.Id != SupplierModel.Id)
            {
                _messageDialogManager.Show("Código já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        [RelayCommand]
        public async Task Save()
        {
            // Field validation sits outside the try, since it only shows dialogs and returns
            // false.
            if (!Validate()) return;
            try
            {
                if (!await ValidateDatabase()) return;

                var supplier = SupplierModel.GetSupplier();

                supplier.SupplierLayingHouses = supplier.SupplierLayingHouses?
                    .Where(slh => !string.IsNullOrWhiteSpace(slh.EggProducerCode))
                    .ToList();

                // Product type links are rebuilt from the current ticks, replacing whatever links
                // the model carried; for a new supplier SupplierId is still null here.
                supplier.SupplierProductTypes = SelectableProductTypes
                    .Where(x => x.IsSelected)
                    .Select(x => new SupplierProductType
                    {
                        ProductTypeId = x.Item.Id,
                        SupplierId = supplier.Id
                    })
                    .ToList();

                // The Country object is cleared on the entity passed to SaveAsync; the reload
                // afterwards resolves it again from CountryId.
                supplier.Country = null;

                // Chosen before saving, because the saved supplier comes back with an Id.
                var message = supplier.Id is null ? "Registo Criado!" : "Registo Atualizado!";

                supplier = await _supplierService.SaveAsync(supplier);

                // Reloads from the returned Id so the editor shows the stored state and Duplicate
                // and Delete become available for a new record.
                await LoadSupplierAsync(supplier.Id!.Value);

                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();

                // Walks the inner exception chain, one message per line: an outer exception
                // wrapping one inner exception yields two lines in the dialog.
                while (ex is not null)
                {
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show("Erro: " + sb.ToString(), "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            PrepareNewSupplier();
        }

        // Duplicate and Delete need a stored record, one with an Id.
        private bool CanDuplicate() => SupplierModel.Id != null;
        private bool CanDelete() => SupplierModel.Id != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateSupplier();
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Only an explicit Yes proceeds; any other result cancels the delete.
            var result = _messageDialogManager.Show("Tem a certeza que quer apagar este fornecedor?", "Confirmação",
                MessageDialogButton.YesNo, MessageDialogIcon.Question);
            if (result != MessageDialogResult.Yes) return;
            try
            {

                await _supplierService.DeleteAsync(SupplierModel.GetSupplier());
                // After a successful delete the form switches to a blank new supplier.
                PrepareNewSupplier();

            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao apagar fornecedor: {ex.Message}", "Apagar Fornecedor", MessageDialogButton.OK, MessageDialogIcon.Error);
            }

        }


        // Navigation

        [RelayCommand]
        private async Task First()
        {
            var supplier = await _supplierService.GetFirstAsync();

            // Skips the reload when the first record is already shown; this works even while an
            // unsaved supplier is being edited.
            if (supplier is not null && supplier.Id != SupplierModel.Id)
            {
                await LoadSupplierAsync(supplier.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task Next()
        {
            // Next and Previous need a stored record to move from, so they do nothing for an
            // unsaved supplier.
            if (SupplierModel.Id == null)
                return;

            var nextSupplier = await _supplierService.GetNextAsync((Guid)SupplierModel.Id);

            // If the service returns the current record or null, as at the end of the list,
            // nothing is reloaded.
            if (nextSupplier is not null && nextSupplier.Id != SupplierModel.Id)
            {
                await LoadSupplierAsync(nextSupplier.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (SupplierModel.Id == null)
                return;

            var previousSupplier = await _supplierService.GetPreviousAsync(SupplierModel.Id.Value);

            if (previousSupplier is not null && previousSupplier.Id != SupplierModel.Id)
            {
                await LoadSupplierAsync(previousSupplier.Id!.Value);
            }
        }

        [RelayCommand]
        private async Task Last()
        {
            var supplier = await _supplierService.GetLastAsync();

            // Same rule as First: reload only when the last record differs from the one shown.
            if (supplier is not null && supplier.Id != SupplierModel.Id)
            {
                await LoadSupplierAsync(supplier.Id!.Value);
            }
        }
        #endregion
    }
}
