/*
 * A view model for a driver detail screen: it holds the driver being edited as a DriverModel and
 * exposes toolkit-generated commands to create, duplicate, save, delete and step through stored
 * drivers. The constructor takes its services from the service locator and then starts loading
 * without waiting for it. Every fetch of a stored driver goes through LoadDriverAsync, which
 * replaces DriverModel. Each replacement makes the Duplicate and Delete commands re-check whether
 * they may run. The initial load, Save and Delete catch their errors and show them in a message
 * dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Backoffice.UI.ViewModels
{
    public partial class DriverDetailVM : ObservableObject
    {
        private readonly IDriverService _driverService;

        private readonly IMessageDialogManager _messageDialogManager;

        /// <summary>
        /// The generated DriverModel property raises its notifications only when a new model is
        /// assigned, not when fields inside the model change. That is why every method below builds
        /// a fresh DriverModel instead of editing the current one.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private DriverModel driverModel = new DriverModel();

        /// <summary>
        /// A null driver opens a blank new record. Otherwise only the driver's Id is used, and its
        /// data is fetched again from the service.
        /// </summary>
        public DriverDetailVM(Driver driver = null)
        {
            _driverService = ServiceLocator.GetRequiredService<IDriverService>();

            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();

            // The returned task is not awaited, so the constructor returns while DriverModel is
            // still the empty default. Load failures are caught inside InitializeAsync.
            InitializeAsync(driver?.Id);
        }

        /// <summary>
        /// Inicializar dados
        /// </summary>
        /// <param name="driverId"></param>
        /// <exception cref="Exception"></exception>
        private async Task InitializeAsync(Guid? driverId)
        {
            // Novo motorista
            if (driverId == null)
            {
                PrepareNewDriver();
            }
            else
            {
                try
                {
                    // If loading fails, DriverModel keeps its empty default and the error is shown
                    // in the dialog below.
                    await LoadDriverAsync(driverId.Value);
                }
                catch (Exception ex)
                {
                    _messageDialogManager.Show("Erro ao carregar motorista: " + ex.Message, "Carregar Motorista", MessageDialogButton.OK, MessageDialogIcon.Error);
                }
            }
        }

        /// <summary>
        /// Preparar novo motorista
        /// </summary>
        private void PrepareNewDriver()
        {
            // New drivers start out active.
            DriverModel = new DriverModel
            {
                Active = true
            };
        }

        /// <summary>
        /// Duplicar driver
        /// </summary>
        private void DuplicateDriver()
        {
            var driver = DriverModel.GetDriver();

            // Clearing Id turns the copy into a new record. CanDuplicate and CanDelete then become
            // false, and Save reports the record as created.
            driver.Id = null;
            // For example, a name X becomes "X (copia)", so the copy can be told apart from its
            // source.
            driver.Name = driver.Name + " (copia)";

            // The copy does not carry the source's Employee and Vehicle.
            driver.Employee=null;
            driver.Vehicle = null;

            DriverModel = new DriverModel(driver);
        }

        /// <summary>
        /// Carregar motorista
        /// </summary>
        /// <param name="driverId"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private async Task LoadDriverAsync(Guid driverId)
        {
            //Dados adicionais a carregar
            string[] includeProperties = new[] { "Employee", "Vehicle" };

            // Employee and Vehicle are loaded together with the driver.
            Driver driver = await _driverService.FindByIdAsync(driverId, includeProperties);

            if (driver == null)
            {
                // Save and InitializeAsync catch this and show it in their error dialogs. The
                // navigation commands have no handler around it.
                throw new Exception("Motorista não encontrado" );

            }

            //atualizar model
            DriverModel = new DriverModel(driver);
        }

        /// <summary>
        /// Validar dados 
        /// </summary>
        /// <returns></returns>
        protected bool Validate()
        {

            //validar se o nome nao esta null e se nao tem so espaços
            if (string.IsNullOrWhiteSpace(DriverModel.Name))
            {
                // Only the name is checked. Any other field passes through unchanged.
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            //tudo ok
            return true;

        }

        /// <summary>
        /// Guardar
        /// </summary>
        /// <returns></returns>
        [RelayCommand]
        public async Task Save()
        {

            //validar dados
            if (!Validate())
                return;

            //guardar

            Driver driver = DriverModel.GetDriver();

            // Related entities are cleared so that only the driver's own fields go to SaveAsync.
            // The reload after saving fetches them again.
            driver.Employee = null;
            driver.Vehicle = null;

            // The message is chosen before saving, while a null Id still shows that the record is
            // new.
            var message = driver.Id == null ? "Registo Criado!" : "Registo Atualizado!";

            try
            {
                // The Id of the returned entity is used to reload the stored state, including
                // Employee and Vehicle, into a fresh model.
                driver = await _driverService.SaveAsync(driver);

                //Atualizar model
                await LoadDriverAsync(driver.Id.Value);


                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);

            }
            catch (Exception ex)
            {

                //tratar excepção
                var sb = new StringBuilder();
                //colocar em loop todas os erros das inner exceptions
                while (ex != null)
                {
                    // The messages are collected outermost first, one per line, down the whole
                    // InnerException chain.
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show($"Erro: {sb}", "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }

        }

        /// <summary>
        /// Novo 
        /// </summary>
        [RelayCommand]
        private void New()
        {
            PrepareNewDriver();
        }

        // Duplicate and Delete need a stored record, one with an Id.
        private bool CanDuplicate() => DriverModel.Id != null;
        /// <summary>
        /// Both checks run again only when DriverModel is replaced, because of the attributes on
        /// the field.
        /// </summary>
        private bool CanDelete() => DriverModel.Id != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateDriver();
        }

        /// <summary>
        /// Apagar
        /// </summary>
        /// <returns></returns>
        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Nothing is deleted unless the user answers Yes.
            var result = _messageDialogManager.Show("Tem a certeza que quer apagar este motorista?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question);
            if (result != MessageDialogResult.Yes)
                return;

            try
            {
                // After a successful delete, the form resets to a blank active driver, which
                // disables Duplicate and Delete.
                await _driverService.DeleteAsync(DriverModel.GetDriver());

                //Preparar novo driver
                PrepareNewDriver();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar motorista: " + ex.Message, "Apagar Motorista", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// Primeiro Registo
        /// </summary>
        /// <returns></returns>
        [RelayCommand]
        private async Task First()
        {
            //Buscar primeiro motorista
            Driver? driver = await _driverService.GetFirstAsync();

            //atualizar 
            if (driver == null || driver.Id == DriverModel?.Id)
                return;

            //Atualizar model
            await LoadDriverAsync(driver.Id.Value);

        }

        /// <summary>
        /// Registo seguinte
        /// </summary>
        /// <returns></returns>
        [RelayCommand]
        private async Task Next()
        {
            // An unsaved record has no Id, so there is no position to move on from.
            if (DriverModel?.Id == null)
                return;

            //Buscar motorista seguinte
            Driver? driver = await _driverService.GetNextAsync(DriverModel.Id.Value);

            //atualizar 
            if (driver == null || driver.Id == DriverModel.Id)
                return;

            //Atualizar model
            await LoadDriverAsync(driver.Id.Value);
        }

        /// <summary>
        /// Registo anterior
        /// </summary>
        /// <returns></returns>
        [RelayCommand]
        private async Task Previous()
        {
            // The same rule as Next applies: the step is relative to the current Id. The step also
            // ends when the service returns no driver or returns the current one.
            if (DriverModel?.Id == null)
                return;

            //Buscar motorista anterior
            Driver? customer = await _driverService.GetPreviousAsync(DriverModel.Id.Value);

            //atualizar 
            if (customer == null || customer.Id == DriverModel.Id)
                return;

            //Atualizar model
            await LoadDriverAsync(customer.Id.Value);
        }

        /// <summary>
        /// Ultimo Registo
        /// </summary>
        /// <returns></returns>
        [RelayCommand]
        private async Task Last()
        {
            //Buscar ultimo motorista
            Driver? driver = await _driverService.GetLastAsync();

            //atualizar 
            if (driver == null || driver.Id == DriverModel?.Id)
                return;

            //Atualizar model
            await LoadDriverAsync(driver.Id.Value);
        }

    }
}
