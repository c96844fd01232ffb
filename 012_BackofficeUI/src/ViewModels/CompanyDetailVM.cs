/*
 * View model for viewing and editing one company's details. The constructor resolves three
 * services through the service locator and starts the initial load without awaiting it, so the
 * bound properties fill in as the service calls complete. The load gets all countries, selects the
 * one with Iso2 "PT" by default, then copies the stored company's fields into the observable
 * properties. Save runs Validate first and, only if it passes, builds a Company from those
 * properties and sends it to the company service's update.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data;
using Shared.Data.Entities;
using Shared.Interfaces;
using System.Diagnostics.CodeAnalysis;
using Shared.DI.Infrastructure;
using Microsoft.Extensions.Logging;
using Shared.Client.Interfaces;
using Shared.Client.Enums;
using CommunityToolkit.Mvvm.Input;


namespace Backoffice.UI.ViewModels
{
    public partial class CompanyDetailVM : ObservableObject
    {

        private readonly ICompanyService _companyService;
        private readonly ICountryService _countryService;
        private readonly IMessageDialogManager _messageDialogManager;

        [ObservableProperty]
        public List<Country> countries = new List<Country>();

        [ObservableProperty]
        public Country country;


        [ObservableProperty]
        public string vatNumber = "";

        [ObservableProperty]
        public string name = "";

        [ObservableProperty]
        public string address = "";

        [ObservableProperty]
        public string city = "";

        [ObservableProperty]
        public string postalCode = "";

        public CompanyDetailVM()
        {
            _companyService = ServiceLocator.GetRequiredService<ICompanyService>();
            _countryService = ServiceLocator.GetRequiredService<ICountryService>();
            _messageDialogManager= ServiceLocator.GetRequiredService<IMessageDialogManager>();
            // The task is not awaited, so the constructor returns before the countries or the
            // company are loaded.
            InitializeAsync().ConfigureAwait(false);
        }

        
        private async Task InitializeAsync()
        {

            Countries = await _countryService.GetAllAsync(null, false);
            // First throws if no country has Iso2 "PT".
            Country = Countries.First(x=>x.Iso2=="PT");

            var company = await _companyService.GetAsync();

            VatNumber = company.VatNumber;
            Name = company.Name;
            Address = company.Address;
            City = company.City;
            PostalCode = company.PostalCode;

            // The stored country replaces the "PT" default only when CountryId is set, and its id
            // must be in the loaded list or First throws.
            if(company.CountryId!=null)
                Country = Countries.First(x => x.Id == company.CountryId);



        }


        /// <summary>
        /// Checks run in order and stop at the first failure, showing one error dialog.
        /// Whitespace-only values count as empty.
        /// </summary>
        protected async Task<bool> Validate()
        {

            if (string.IsNullOrWhiteSpace(this.VatNumber))
            {
                _messageDialogManager.Show("Nº Contribuinte inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            return await Task.FromResult(true);
        }

        [RelayCommand]
        public async Task Save()
        {

            if (!await Validate())
                return;

            // Id is Guid.Empty rather than a loaded id. CountryId reads the selected Country, so
            // Country must not be null here.
            var dbCompany = new Company()
            {
                Id=Guid.Empty,
                VatNumber = this.VatNumber,
                Name = this.Name,
                Address = this.Address,
                City = this.City,
                PostalCode = this.PostalCode,
                CountryId = Country.Id
            };

            // Update failures do not propagate: the exception message is shown in an error dialog
            // instead.
            try
            {
                await _companyService.UpdateAsync(dbCompany);

                _messageDialogManager.Show($"Registo Atualizado!", "Successo", MessageDialogButton.Ok, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro: {ex.Message}", "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);

            }
        }
        
    }
}
