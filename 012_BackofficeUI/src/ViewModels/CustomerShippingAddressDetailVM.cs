using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    public partial class CustomerShippingAddressDetailVM : ObservableObject
    {
        private readonly ICountryService _countryService;

        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Raised with (true, built address) after a valid save and with (false, null) on cancel.
        /// </summary>
        public event Action<bool, CustomerShippingAddress> RequestClose;

        [ObservableProperty]
        private CustomerShippingAddressModel customerShippingAddressModel = new CustomerShippingAddressModel();

        /// <summary>
        /// Source list for country selection. The chosen Country itself lives on the model.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<Country> countries = new ObservableCollection<Country>();

        /// <summary>
        /// Passing null creates a new empty address. Otherwise the given address is edited.
        /// </summary>
        public CustomerShippingAddressDetailVM(CustomerShippingAddress customerShippingAddress = null)
        {           
            _countryService = ServiceLocator.GetRequiredService<ICountryService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            // Not awaited. The model is set synchronously before the first await, but the country
            // list fills only after the constructor returns. Exceptions from InitializeAsync are
            // not observed here.
            _ = InitializeAsync(customerShippingAddress);
        }

        /// <summary>
        /// Initializes the shipping address details popup with either an existing shipping address or prepares a new one.
        /// </summary>
        /// <param name="customerShippingAddress">The shipping address to edit, or null for a new shipping address</param>
        private async Task InitializeAsync(CustomerShippingAddress? customerShippingAddress)
        {
            // If the shipping address is null, prepare a new one
            if (customerShippingAddress == null)
            {
                PrepareNewCustomerShippingAddress();
            }
            else
            {
                CustomerShippingAddressModel = new CustomerShippingAddressModel(customerShippingAddress);
            }

            // Load any required data
            try
            {
                await RefreshDataAsync();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao carregar países: {ex.Message}", "Erro", MessageDialogButton.OK, MessageDialogIcon.Exclamation);
            }
        }


        /// <summary>
        /// Refreshes data for the details popup, including selectable entity collections.
        /// </summary>
        public async Task RefreshDataAsync()
        {
            // Each selectable-collection refresh listed here runs concurrently, and the call
            // completes when all of them finish.
            await Task.WhenAll(
                RefreshCountriesAsync());
        }

        /// <summary>
        /// Asynchronously refreshes the countries collection on the UI thread.
        /// Preserves the current selection if possible after refresh.
        /// </summary>
        private async Task RefreshCountriesAsync()
        {
            // Run the collection update on the UI thread
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Clear the current collection
                Countries.Clear();

                // Get all available countries from the service
                var countries = await _countryService.GetAllAsync();

                // Store the current country id to restore selection after refresh
                var selectedCountryId = CustomerShippingAddressModel.Country?.Id;

                // Add all retrieved countries to the collection
                foreach (var Country in countries)
                {
                    // The restore step below looks up the previously selected country in this new
                    // list by Id. This makes the model's Country the same instance as a list
                    // element. If that Id is no longer present, Country becomes null, which
                    // Validate then rejects.
                    Countries.Add(Country);
                }

                // Restore the previously selected country if it exists
                CustomerShippingAddressModel.Country = selectedCountryId == null ? (Country?)null : Countries.FirstOrDefault(u => u.Id == selectedCountryId);
            });
        }

        /// <summary>
        /// Prepares the shipping address model for a new shipping address.
        /// </summary>
        private void PrepareNewCustomerShippingAddress()
        {
            // Starts from an empty entity, so every required field begins blank.
            CustomerShippingAddressModel = new CustomerShippingAddressModel(new CustomerShippingAddress());
        }


        /// <summary>
        /// Validates the shipping address before saving.
        /// </summary>
        /// <param name="customerShippingAddress">The shipping address to validate</param>
        /// <returns>True if the shipping address is valid; otherwise, false</returns>
        protected bool Validate(CustomerShippingAddress customerShippingAddress)
        {
            // Fields are checked in this order and only the first failure is reported, giving one
            // message per save attempt.
            if (string.IsNullOrWhiteSpace(customerShippingAddress.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Exclamation);

                return false;
            }

            if (string.IsNullOrWhiteSpace(customerShippingAddress.Address))
            {
                _messageDialogManager.Show("Morada inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Exclamation);

                return false;
            }
            if (string.IsNullOrWhiteSpace(customerShippingAddress.City))
            {
                _messageDialogManager.Show("Localidade inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Exclamation);

                return false;
            }
            if (string.IsNullOrWhiteSpace(customerShippingAddress.PostalCode))
            {
                _messageDialogManager.Show("Cod. Postal inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Exclamation);

                return false;
            }

            // Country is also null when the previously selected country was missing from the
            // reloaded list.
            if (customerShippingAddress.Country is null)
            {
                _messageDialogManager.Show("País inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Exclamation);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the current shipping address changes.
        /// </summary>
        [RelayCommand]
        private void Save()
        {
            // Validation runs on the entity built from the model, not on the model itself.
            var model = CustomerShippingAddressModel.GetCustomerShippingAddress();

            if (!Validate(model))
            {
                return;
            }

            // The dialog closes with a result only after every required field has passed.
            RequestClose?.Invoke(true, model);
        }

        /// <summary>
        /// Cancels editing and request to close the window with null result.
        /// </summary>
        [RelayCommand]
        private void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }
    }
}
