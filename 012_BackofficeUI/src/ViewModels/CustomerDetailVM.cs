/*
 * View model for a customer detail screen. Construction resolves services and starts an unawaited
 * load: countries are fetched first, and then either a blank customer is prepared or a stored one
 * is loaded by Id. CustomerModel is the single editing state that every command reads and
 * replaces. Commands cover a VIES lookup, editing shipping addresses through dialogs, validating
 * and saving, deleting, duplicating, and moving through records (first, previous, next, last).
 * Saving and navigation both end in LoadCustomerAsync, so the screen always shows the record as it
 * was reloaded from the service.
 */
using System.Collections.ObjectModel;
using Backoffice.Services;
using Backoffice.UI.Views;
using Backoffice.UI.Views.Dialogs;
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using Shared.Services;

namespace Backoffice.UI.ViewModels
{
    public partial class CustomerDetailVM : ObservableObject
    {
        /// <summary>
        /// Service fields are filled once in the constructor from ServiceLocator and never
        /// reassigned.
        /// </summary>
        private readonly ICustomerService _customerService;
        private readonly ICountryService _countryService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly VIESService _viesService;

        /// <summary>
        /// Replacing this model re-evaluates Duplicate and Delete, because both are enabled only
        /// when the model has an Id.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private CustomerModel customerModel = new CustomerModel();

        /// <summary>
        /// The same collection instance is cleared and refilled, never replaced, so anything bound
        /// to it keeps working.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<Country> countries = new ObservableCollection<Country>();

        /// <summary>
        /// Changing the selected address re-evaluates whether Edit and Remove can run.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(EditCustomerShippingAddressCommand))]
        [NotifyCanExecuteChangedFor(nameof(RemoveCustomerShippingAddressCommand))]
        protected CustomerShippingAddressModel selectedCustomerShippingAddress;

        public CustomerDetailVM(Guid? customerId = null)
        {
            _customerService = ServiceLocator.GetRequiredService<ICustomerService>();
            _countryService = ServiceLocator.GetRequiredService<ICountryService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _viesService = ServiceLocator.GetRequiredService<VIESService>();

            // The constructor returns before data arrives; exceptions inside InitializeAsync are
            // caught there and shown as a dialog, not thrown to the caller.
            _ = InitializeAsync(customerId);
        }

        private async Task InitializeAsync(Guid? customerId)
        {
            try
            {
                // Countries must be loaded first: PrepareNewCustomer uses First on the "PT" entry,
                // which throws on an empty list, and LoadCustomerAsync matches the customer's
                // country against this list.
                await RefreshDataAsync();

                if (customerId == null)
                {
                    PrepareNewCustomer();
                }
                else
                {
                    await LoadCustomerAsync(customerId.Value);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao carregar cliente: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        private async Task RefreshDataAsync()
        {
            // Awaits only the country refresh.
            await Task.WhenAll(RefreshCountriesAsync());
        }

        private async Task RefreshCountriesAsync()
        {
            // The whole refresh runs on the UI thread because Countries is an ObservableCollection
            // that the view may be bound to.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                Countries.Clear();

                List<Country> countries = await _countryService.GetAllAsync();
                // The selected country's Id is captured so the selection can be matched again
                // after the list is rebuilt.
                Guid? selectedCountryId = CustomerModel.Country?.Id;

                foreach (Country country in countries)
                    Countries.Add(country);

                // Points the model at the matching instance from the new list, or at null if there
                // is no match, so the selection is always an item of Countries.
                CustomerModel.Country = selectedCountryId is null ? null : Countries.FirstOrDefault(u => u.Id == selectedCountryId);
            });
        }

        /* BUSINESS */
        private void PrepareNewCustomer()
        {
            // A new model instance raises change notifications, and its null Id disables Duplicate
            // and Delete.
            CustomerModel = new CustomerModel();
            CustomerModel.Country = Countries.First(x => x.Iso2 == "PT");
            CustomerModel.Active = true;
        }

        private void DuplicateCustomer()
        {
            // Code and VatNumber are cleared so that ValidateInputs forces new values for the
            // copy, and Id is cleared so saving creates a record; for example, "Acme" becomes
            // "Acme (copia)".
            Customer customer = CustomerModel.GetCustomer();
            customer.Id = null;
            customer.Name = $"{customer.Name} (copia)";
            customer.Code = string.Empty;
            customer.VatNumber = string.Empty;

            // Address Ids are cleared as well so the addresses are saved as new rows; a null
            // collection is treated as empty.
            foreach (CustomerShippingAddress address in customer.CustomerShippingAddresses ?? [])
                address.Id = null;

            // The duplicate has no Id, so Duplicate and Delete stay disabled until it is saved.
            CustomerModel = new CustomerModel(customer);
        }

        private async Task LoadCustomerAsync(Guid customerId)
        {
            // Eager-loads the shipping addresses and each address's Country in the same query.
            var includes = new[] { nameof(Customer.CustomerShippingAddresses), $"{nameof(Customer.CustomerShippingAddresses)}.{nameof(CustomerShippingAddress.Country)}" };
            Customer customer = await _customerService.FindByIdAsync(customerId, includes: includes);
            // A missing record becomes an exception; the init and Save handlers turn it into an
            // error dialog.
            if (customer == null)
                throw new Exception("Cliente não encontrado");

            CustomerModel = new CustomerModel(customer);
            // Links Country to the instance held in Countries by CountryId; if that Id is not in
            // the list, Country becomes null.
            if (CustomerModel.CountryId != null)
                CustomerModel.Country = Countries.FirstOrDefault(c => c.Id == CustomerModel.CountryId);
        }

        /* COMMANDS */
        [RelayCommand]
        private async Task VatCheckVies()
        {
            // The lookup needs the country's Iso2 code, so without a country nothing happens.
            if (CustomerModel.Country == null)
                return;

            CheckVatResponse response = await _viesService.TryCheckVatAsync(CustomerModel.Country.Iso2, CustomerModel.VatNumber);
            // A null response is treated as a failed call rather than an invalid number.
            if (response == null)
            {
                _messageDialogManager.Show("Ocurreu um erro ao tentar obter os dados", "Erro VIES", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            // A name of "---" is reported as an invalid taxpayer number.
            if (response.Name == "---")
            {
                _messageDialogManager.Show("Contribuinte inválido", "Dados VIES", MessageDialogButton.OK, MessageDialogIcon.Information);
                return;
            }

            // An empty name means the number was answered but no details are available.
            if (string.IsNullOrWhiteSpace(response.Name))
            {
                _messageDialogManager.Show("Dados não disponíveis no VIES", "Dados VIES", MessageDialogButton.OK, MessageDialogIcon.Information);
                return;
            }

            // The dialog shows address, city and postal code on three separate lines.
            var dialog = new ViesConfirmationDialog(response.VatNumber, response.Name, response.Address + Environment.NewLine + response.City + Environment.NewLine + response.PostalCode);
            if (dialog.ShowDialog() != true)
                return;

            // Only after confirmation are name and address fields overwritten; VatNumber and
            // Country are left as they are.
            CustomerModel.Name = response.Name;
            CustomerModel.Address = response.Address;
            CustomerModel.City = response.City;
            CustomerModel.PostalCode = response.PostalCode;
        }

        protected CustomerShippingAddress? ShowCustomerShippingAddressDetailDialog(CustomerShippingAddress? customerShippingAddress = null)
        {
            // The dialog returns its Result only when ShowDialog returns true; cancelling or
            // closing it gives null.
            CustomerShippingAddressDetailDialog dialog = new CustomerShippingAddressDetailDialog(customerShippingAddress);
            if (dialog.ShowDialog() != true)
                return null;

            return dialog.Result;
        }

        [RelayCommand]
        protected void AddCustomerShippingAddress()
        {
            // A new address starts with the customer's current country already filled in.
            CustomerShippingAddress? result = ShowCustomerShippingAddressDetailDialog(new CustomerShippingAddress() { Country = CustomerModel.Country });
            if (result is null)
                return;

            CustomerModel.CustomerShippingAddresses.Add(new CustomerShippingAddressModel(result));
        }

        [RelayCommand]
        protected void CustomerShippingAddressGridDoubleClick()
        {
            // Calls the edit method directly, bypassing the command's CanExecute, which is why
            // EditCustomerShippingAddress checks for null itself.
            EditCustomerShippingAddress();
        }

        [RelayCommand(CanExecute = nameof(CanEditCustomerShippingAddress))]
        protected void EditCustomerShippingAddress()
        {
            if (SelectedCustomerShippingAddress is null)
                return;

            var customerShippingAddress = SelectedCustomerShippingAddress.GetCustomerShippingAddress();
            // GetClone comes from CloneExtensions; the copy is not used further in this method.
            var originalShippingAddress = customerShippingAddress.GetClone();

            // The entity taken from the selected row is what the dialog edits.
            CustomerShippingAddress? result = ShowCustomerShippingAddressDetailDialog(customerShippingAddress);
            if (result is null)
                return;

            // The row is replaced by index with a fresh model built from the result; if the
            // selected row is no longer in the collection (index -1), the result is dropped.
            int index = CustomerModel.CustomerShippingAddresses.IndexOf(SelectedCustomerShippingAddress);
            if (index != -1)
                CustomerModel.CustomerShippingAddresses[index] = new CustomerShippingAddressModel(result);
        }

        /// <summary>
        /// Re-checked whenever the selection changes, through NotifyCanExecuteChangedFor on
        /// selectedCustomerShippingAddress.
        /// </summary>
        protected bool CanEditCustomerShippingAddress()
        {
            if (SelectedCustomerShippingAddress == null)
                return false;

            return true;
        }

        [RelayCommand(CanExecute = nameof(CanRemoveCustomerShippingAddress))]
        protected void RemoveCustomerShippingAddress()
        {
            if (SelectedCustomerShippingAddress is null)
                return;

            // Removes the address only from the in-memory collection; the change is stored when
            // Save runs.
            CustomerModel.CustomerShippingAddresses.Remove(SelectedCustomerShippingAddress);
        }

        protected bool CanRemoveCustomerShippingAddress()
        {
            if (SelectedCustomerShippingAddress == null)
                return false;

            return true;
        }

        protected bool ValidateInputs()
        {
            // Checks run in order (Code, VAT number, Name) and stop at the first failure, so only
            // one message is shown; whitespace-only values count as empty.
            if (string.IsNullOrWhiteSpace(CustomerModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(CustomerModel.VatNumber))
            {
                _messageDialogManager.Show("Nº Contribuinte inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(CustomerModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            return true;
        }

        protected async Task<bool> ValidateDatabase()
        {
            Customer customer = await _customerService.FindByCodeAsync(CustomerModel.Code);
            // Another record with the same code fails validation. For an unsaved customer the Id
            // is null, so any match fails; when editing record X, finding X itself passes.
            if (customer != null && customer.Id != CustomerModel.Id)
            {
                _messageDialogManager.Show("Código já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            return true;
        }

        [RelayCommand()]
        public async Task Save()
        {
            // Input validation runs outside the try block, since it only shows dialogs and returns
            // a result.
            if (!ValidateInputs())
                return;

            try
            {
                if (!await ValidateDatabase())
                    return;

                Customer customer = CustomerModel.GetCustomer();
                // Country is set to null on the entity passed to SaveAsync; afterwards
                // LoadCustomerAsync matches the country again by CountryId.
                customer.Country = null;

                // The message is chosen before saving, because a new record only gets its Id from
                // SaveAsync.
                string message = customer.Id == null ? "Registo Criado!" : "Registo Atualizado!";

                customer = await _customerService.SaveAsync(customer);
                // Reloading with the returned Id shows the stored state, and the now non-null Id
                // enables Duplicate and Delete.
                await LoadCustomerAsync(customer.Id.Value);
                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }

            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                // Walks the InnerException chain with one message per line, so a wrapping error
                // and its inner cause are both shown.
                while (ex != null)
                {
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show("Erro: " + sb?.ToString(), "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            // Replaces the current model with a blank one without checking for unsaved edits.
            PrepareNewCustomer();
        }

        // Duplicate and Delete need a stored record, one with an Id.
        private bool CanDuplicate() => CustomerModel.Id != null;
        private bool CanDelete() => CustomerModel.Id != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateCustomer();
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Deletion continues only if the user answers Yes.
            if (_messageDialogManager.Show("Tem a certeza que quer apagar este produto?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question) != MessageDialogResult.Yes)
                return;

            try
            {
                Customer customer = CustomerModel.GetCustomer();
                await _customerService.DeleteAsync(customer);
                // After a successful delete the screen switches to a blank new customer, which
                // disables Duplicate and Delete.
                PrepareNewCustomer();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar cliente: " + ex.Message, "Apagar Cliente", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private async Task First()
        {
            var nextCustomer = await _customerService.GetFirstAsync();
            // Nothing is reloaded when there is no record or when the first record is already
            // shown.
            if (nextCustomer == null || nextCustomer.Id == CustomerModel.Id) return;

            await LoadCustomerAsync(nextCustomer.Id.Value);
        }

        [RelayCommand]
        private async Task Next()
        {
            // Next and Previous need the current Id as a position, so an unsaved customer cannot
            // navigate this way.
            if (CustomerModel.Id == null) return;

            var nextCustomer = await _customerService.GetNextAsync(CustomerModel.Id.Value);
            // A null result means there is nothing after the current record, so the screen stays
            // unchanged.
            if (nextCustomer == null || nextCustomer.Id == CustomerModel.Id) return;

            await LoadCustomerAsync(nextCustomer.Id.Value);
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (CustomerModel.Id == null) return;

            var previousCustomer = await _customerService.GetPreviousAsync(CustomerModel.Id.Value
            );
            // As with Next, a null result or the same record leaves the current one displayed.
            if (previousCustomer == null || previousCustomer.Id == CustomerModel.Id) return;

            await LoadCustomerAsync(previousCustomer.Id.Value);
        }

        [RelayCommand]
        private async Task Last()
        {
            var lastCustomer = await _customerService.GetLastAsync();
            // Like First, skips the reload when the last record is already on screen or no record
            // exists.
            if (lastCustomer == null || lastCustomer.Id == CustomerModel.Id) return;

            await LoadCustomerAsync(lastCustomer.Id.Value);
        }
    }
}
