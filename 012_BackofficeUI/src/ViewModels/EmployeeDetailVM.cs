/*
 * Backs an employee detail form: it resolves its services through ServiceLocator, fills the
 * country list, then starts a blank active employee or loads one by Id. Form state lives in
 * EmployeeModel, which the new, duplicate, load, save and delete paths each replace with a fresh
 * instance. Save checks required fields and stored codes, writes through IEmployeeService, then
 * reloads the stored record. Navigation commands load the records the service returns, and results
 * and errors appear as message dialogs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    public partial class EmployeeDetailVM : ObservableObject
    {
        private readonly IEmployeeService _employeeService;
        private readonly ICountryService _countryService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUIThreadHelper _uiThreadHelper;

        /// <summary>
        /// Change notifications for DuplicateCommand and DeleteCommand fire only when the whole
        /// EmployeeModel is replaced. Each path here that changes the Id assigns a new instance,
        /// which keeps CanDuplicate and CanDelete current.
        /// </summary>
        [ObservableProperty, NotifyCanExecuteChangedFor(nameof(DuplicateCommand)), NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private EmployeeModel employeeModel = new();

        [ObservableProperty]
        public ObservableCollection<Country> countries = [];

        public EmployeeDetailVM(Guid? employeeId = null)
        {
            _employeeService = ServiceLocator.GetRequiredService<IEmployeeService>();
            _countryService = ServiceLocator.GetRequiredService<ICountryService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();           
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

            // The returned task is not awaited, so loading continues after the constructor
            // returns; its errors are caught and shown inside InitializeAsync.
            InitializeAsync(employeeId);
        }
        private async Task InitializeAsync(Guid? employeeId)
        {
            try
            {
                await RefreshData();
                if (employeeId == null)
                    PrepareNewEmployee();
                else
                {
                    await LoadEmployeeAsync(employeeId.Value);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao carregar funcionário: " + ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        #region Load
        private async Task RefreshData() => await Task.WhenAll(RefreshCountries());
        private async Task RefreshCountries()
        {
            // The fetch and the Clear/Add refill both run inside the delegate given to the UI
            // thread helper.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var data = await _countryService.GetAllAsync();

                Countries.Clear();
                foreach (var Country in data)
                {
                    Countries.Add(Country);
                }
            });

        }
        #endregion Load

        #region Prepare
        private void PrepareNewEmployee()
        {
            // New records start active, and their null Id disables Duplicate and Delete.
            this.EmployeeModel = new EmployeeModel() { IsActive = true };
        }
        private void DuplicateEmployee()
        {
            Employee employee = EmployeeModel.GetEmployee();

            // A null Id makes Save create a new record, and the empty Code fails Validate until a
            // new code is entered; a name X becomes "X (copia)".
            employee.Id = null;
            employee.Code = string.Empty;
            employee.Name += " (copia)";
            EmployeeModel = new EmployeeModel(employee);
        }
        private async Task LoadEmployeeAsync(Guid employeeId)
        {
            string[] includes = ["User"];

            // Loads the User navigation too; a missing record throws, and InitializeAsync and Save
            // catch this and show its message.
            Employee employee = await _employeeService.FindByIdAsync(employeeId, includes) ?? throw new Exception("Funcionário não encontrado");
            this.EmployeeModel = new EmployeeModel(employee);
        }

        #endregion Prepare

        #region Save

        protected bool Validate()
        {
            // Checks stop at the first failure, so only one dialog appears even when both Code and
            // Name are blank.
            if (string.IsNullOrWhiteSpace(EmployeeModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(EmployeeModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }          
            return true;
        }

        protected async Task<bool> ValidateDatabase()
        {
            var existingEmployee = await this._employeeService.FindByCodeAsync(EmployeeModel.Code);
            // A match with the same Id is the record being edited, so re-saving it passes; a new
            // record has a null Id, so any stored match with an Id is a conflict.
            if (existingEmployee != null && existingEmployee.Id != this.EmployeeModel.Id)
            {
                _messageDialogManager.Show("Código já existe", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        [RelayCommand]
        public async Task Save()
        {
            // Local checks run before the try, so only the database check, save and reload are
            // covered by the error dialog.
            if (!this.Validate())
                return;
            try
            {
                if (!await this.ValidateDatabase())
                    return;

                Employee employee = this.EmployeeModel.GetEmployee();
                // Clears the User navigation that LoadEmployeeAsync includes, so the entity
                // reaches SaveAsync without a related User.
                employee.User = null;

                // The message is chosen from the Id before saving, while a new record still has
                // none.
                string message = (employee.Id == null) ? "Registo Criado!" : "Registo Atualizado!";
                employee = await _employeeService.SaveAsync(employee);

                // Reloading shows the stored record with its User, and its Id enables Duplicate
                // and Delete.
                await this.LoadEmployeeAsync(employee.Id.Value);
                _messageDialogManager.Show(message, "Successo", MessageDialogButton.Ok, MessageDialogIcon.Info);
            }
            catch (Exception ex)
            {
                var errors = new System.Text.StringBuilder();
                // Collects the whole InnerException chain, one message per line; an error wrapping
                // one inner error yields two lines.
                while (ex != null)
                {
                    errors.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }
                _messageDialogManager.Show("Erro: " + errors, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }
        #endregion Save

        #region New
        [RelayCommand]
        void New()
        {
            this.PrepareNewEmployee();
        }
        #endregion New

        #region Duplicate 
        // Duplicate and Delete need a stored record, one with an Id.
        private bool CanDuplicate() => EmployeeModel.Id != null;
        private bool CanDelete() => EmployeeModel.Id != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        void Duplicate()
        {
            this.DuplicateEmployee();
        }
        #endregion Duplicate

        #region Delete
        [RelayCommand(CanExecute = nameof(CanDelete))]
        async Task Delete()
        {
            MessageDialogResult result = _messageDialogManager.Show("Tem a certeza que quer apagar este funcionário?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question);
            // Any result other than Yes cancels the delete.
            if (result != MessageDialogResult.Yes)
                return;
            try
            {
                await _employeeService.DeleteAsync(EmployeeModel.GetEmployee());
                // The form resets to a blank new employee, which disables Duplicate and Delete.
                this.PrepareNewEmployee();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar funcionário: " + ex.Message, "Apagar Produto", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }

        }

        #endregion Delete

        #region Navegação
        [RelayCommand]
        async Task First()
        {
            var employee = await this._employeeService.GetFirstAsync();
            // Nothing is reloaded when the service returns no record or the one already shown.
            if (employee == null || employee.Id == EmployeeModel.Id) return;

            await this.LoadEmployeeAsync(employee.Id.Value);
        }
        [RelayCommand]
        async Task Next()
        {
            // Next and Previous need a stored Id to move from, so on an unsaved record they do
            // nothing, while First and Last still work.
            if (!EmployeeModel.Id.HasValue) return;
            var employee = await this._employeeService.GetNextAsync(EmployeeModel.Id.Value);
            if (employee == null || employee.Id == EmployeeModel.Id) return;

            await this.LoadEmployeeAsync(employee.Id.Value);
        }
        [RelayCommand]
        async Task Previous()
        {
            if (!EmployeeModel.Id.HasValue) return;
            var employee = await this._employeeService.GetPreviousAsync(EmployeeModel.Id.Value);
            if (employee == null || employee.Id == EmployeeModel.Id) return;
            await this.LoadEmployeeAsync(employee.Id.Value);
        }
        [RelayCommand]
        async Task Last()
        {
            var employee = await this._employeeService.GetLastAsync();
            if (employee == null || employee.Id == EmployeeModel.Id) return;

            await this.LoadEmployeeAsync(employee.Id.Value);
        }

    #endregion
    }
}
