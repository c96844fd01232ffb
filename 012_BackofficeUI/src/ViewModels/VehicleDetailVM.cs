/*
 * Backs a vehicle detail screen: a VehicleModel holds the record being edited, and commands
 * create, duplicate, save, delete and browse records through IVehicleService. The constructor
 * pulls its services from ServiceLocator, then either loads the given vehicle or starts a blank
 * active one. Each path that changes the shown record assigns a new VehicleModel instead of
 * editing the current one. That raises change notification and makes the Duplicate and Delete
 * commands re-check whether they can run. Save runs field checks, then a license-plate uniqueness
 * query, then saves and reloads the stored record. Errors are shown in message dialogs rather than
 * rethrown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Backoffice.UI.ViewModels
{
    public partial class VehicleDetailVM : ObservableObject
    {
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IVehicleService _vehicleService;

        /// <summary>
        /// The attributes make the generated VehicleModel property refresh DuplicateCommand and
        /// DeleteCommand, but only when the property is reassigned, not when fields inside the
        /// model change.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private VehicleModel vehicleModel = new();

        // Construtor
        public VehicleDetailVM(Vehicle vehicle = null)
        {
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _vehicleService = ServiceLocator.GetRequiredService<IVehicleService>();
            // The constructor cannot await, so loading runs fire-and-forget; a missing id or a
            // service failure is reported in a dialog by InitializeAsync, not by the constructor.
            InitializeAsync(vehicle?.Id);
        }

        /// <summary>
        /// A null id means a new record. Otherwise the record is loaded, and any exception,
        /// including the not-found one from LoadVehicleAsync, is caught here and shown, since
        /// nothing awaits this task.
        /// </summary>
        private async Task InitializeAsync(Guid? vehicleId)
        {
            try
            {
                if (!vehicleId.HasValue)
                    PrepareNewVehicle();
                else
                    await LoadVehicleAsync(vehicleId.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro: {ex.Message}", "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }

            await Task.CompletedTask;
        }

        private void PrepareNewVehicle()
        {
            VehicleModel = new() 
            { 
                Active = true
            };
        }

        /// <summary>
        /// Clearing Id makes Save take the create path and disables Duplicate and Delete. For
        /// example, Model "Golf" becomes "Golf (copia)". The blank plate makes Save fail validation
        /// until a new plate is typed.
        /// </summary>
        protected void DuplicateVehicle()
        {
            Vehicle vehicle = VehicleModel.GetVehicle();
            vehicle.Id = null;
            vehicle.LicensePlate = string.Empty;    // Não se pode duplicar a matrícula
            vehicle.Model = $"{vehicle.Model} (copia)";

            VehicleModel = new(vehicle);
        }

        private async Task LoadVehicleAsync(Guid vehicleId)
        {
            Vehicle? vehicle = await _vehicleService.FindByIdAsync(vehicleId);
            // Throwing lets the caller's handler report the missing record, such as the catch in
            // InitializeAsync or in Save.
            if (vehicle == null)
                throw new Exception("Viatura não encontrada");

            VehicleModel = new(vehicle);
        }

        // Validações entidade
        protected async Task<bool> Validate()
        {
            // The checks stop at the first failure, so only one dialog appears per attempt.
            if (string.IsNullOrWhiteSpace(VehicleModel.Model))
            {
                _messageDialogManager.Show("Modelo inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(VehicleModel.LicensePlate))
            {
                _messageDialogManager.Show("Matrícula inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return await Task.FromResult(true);
        }

        // Validações BD
        protected async Task<bool> ValidateDatabase()
        {
            Vehicle? vehicle = await _vehicleService.FindByLicensePlateAsync(VehicleModel.LicensePlate);
            // A match with the same Id is the record being edited, so keeping its own plate
            // passes. A new record has a null Id and fails against any existing match.
            if (vehicle != null && vehicle.Id != VehicleModel.Id)
            {
                _messageDialogManager.Show("Matrículas já existe", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        #region COMANDOS

        [RelayCommand]
        public async Task Save()
        {
            // Field validation runs before any service call, so empty fields never reach the
            // database query.
            if (!await Validate()) return;
            try
            {
                if (!await ValidateDatabase()) return;

                Vehicle value = VehicleModel.GetVehicle();

                // The message is picked from the Id before saving. After SaveAsync, the returned
                // vehicle's Id is taken as set and used to reload.
                string successMessage = value.Id == null ? "Registo Criado!" : "Registo Atualizado!";
                value = await _vehicleService.SaveAsync(value);

                // Reloading shows the stored state. The new Id also enables Duplicate and Delete
                // after a create.
                await LoadVehicleAsync(value.Id!.Value);

                _messageDialogManager.Show(successMessage, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                StringBuilder sb = new();
                // Walks the inner-exception chain, outermost first, one line per message, so
                // wrapped database errors stay visible.
                while (ex != null)
                {
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                _messageDialogManager.Show($"Erro: {sb?.ToString()}", "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New() => PrepareNewVehicle();

        // Duplicate and Delete need a stored record, one with an Id.
        private bool CanDuplicate() => VehicleModel.Id != null;
        private bool CanDelete() => VehicleModel.Id != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate() => DuplicateVehicle();

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Only an explicit Yes proceeds. Any other result leaves the record untouched.
            if (_messageDialogManager.Show(
                "Tem a certeza que quer apagar esta viatura?",
                "Confirmação",
                MessageDialogButton.YesNo,
                MessageDialogIcon.Question) != MessageDialogResult.Yes)
                return;

            try
            {
                await _vehicleService.DeleteAsync(VehicleModel.GetVehicle());
                // The blank record that follows a delete has no Id, which disables Duplicate and
                // Delete.
                PrepareNewVehicle();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao apagar viatura: {ex.Message}", "Apagar Viatura",
                                                             MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private async Task First()
        {
            Vehicle? value = await _vehicleService.GetFirstAsync();
            // When the target is already shown, no reload happens, so unsaved edits on the current
            // record are kept.
            if (value == null || value.Id == VehicleModel.Id)
                return;
            await LoadVehicleAsync(value.Id!.Value);
        }

        [RelayCommand]
        private async Task Next()
        {
            // Stepping needs a stored Id as its anchor, so an unsaved new record cannot move to a
            // neighbour.
            if (!VehicleModel.Id.HasValue)
                return;

            Vehicle? value = await _vehicleService.GetNextAsync(VehicleModel.Id!.Value);
            if (value == null || value.Id == VehicleModel.Id)
                return;

            await LoadVehicleAsync(value.Id!.Value);
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (!VehicleModel.Id.HasValue)
                return;

            Vehicle? value = await _vehicleService.GetPreviousAsync(VehicleModel.Id!.Value);
            // A null or identical result means there is no other record in that direction, so the
            // view stays put.
            if (value == null || value.Id == VehicleModel.Id)
                return;

            await LoadVehicleAsync(value.Id!.Value);
        }

        [RelayCommand]
        private async Task Last()            
        {
            // Same rule as First: no result or the current record means nothing to load.
            Vehicle? value = await _vehicleService.GetLastAsync();
            if (value == null || value.Id == VehicleModel.Id)
                return;

            await LoadVehicleAsync(value.Id!.Value);
        }
        #endregion
    }
}
