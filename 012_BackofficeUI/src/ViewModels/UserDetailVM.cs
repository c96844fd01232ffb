/*
 * Backs a user edit screen. It loads one stored user or prepares a blank one, checks edits locally
 * and then against the server, and saves, duplicates, deletes or pages through users via
 * ApiUserService. All state lives in two observable properties: UserModel, which every command
 * reads and replaces, and Password, which is kept apart from the model and hashed with BCrypt only
 * when saving. Every load goes through LoadUserAsync, which also clears Password. Errors are
 * reported through IMessageDialogManager dialogs rather than thrown to the view.
 */
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Client.Models;
using Shared.DI.Infrastructure;
using Shared.Client.Enums;
using Shared.Client.Services;

namespace Backoffice.UI.ViewModels
{
    public partial class UserDetailVM : ObservableObject
    {
        /// <summary>
        /// Resolved from the ServiceLocator in the constructor rather than passed in.
        /// </summary>
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly ApiUserService _userService;

        // INICIALIZAÇÃO

        public UserDetailVM(Guid? userId = null)
        {
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _userService = ServiceLocator.GetRequiredService<ApiUserService>(); 

            // Started without awaiting, so the constructor returns before the record is loaded.
            // Until then the view shows the empty default UserModel, and load errors surface only
            // as the dialog in InitializeAsync.
            InitializeAsync(userId);
        }

        private async Task InitializeAsync(Guid? userId)
        {
            try
            {
                // A null id opens the screen on a new, active user; otherwise the record is
                // fetched, and a missing one throws into the catch below.
                if (userId == null)
                    PrepareNewUser();
                else
                    await LoadUserAsync(userId.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao carregar utilizador: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        // FUNÇÕES AUXILIARES

        private void PrepareNewUser()
        {
            UserModel = new UserModel() { Active = true };
        }

        private void DuplicateUser()
        {
            var user = UserModel.GetUser();
            user.Id = null; // garante que é insert
            user.Username = string.Empty; // garante que é único, vai gerar erro de validação se não for único
            user.Name = user.Name + " (copia)";
            // Assigning a new model raises the CanExecute changes for Duplicate and Delete; the
            // copy has no Id, so both turn off until it is saved. Password is not cleared, and
            // Validate requires one because the copy counts as new.
            UserModel = new UserModel(user);
        }

        private async Task LoadUserAsync(Guid userId)
        {
            var user = await _userService.FindByIdAsync(userId, []);
            if (user == null)
                throw new Exception("Utilizador não encontrado");

            // Cleared on every load so a password typed for one record never carries over to the
            // next one shown.
            Password = string.Empty;
            UserModel = new UserModel(user);
        }

        // VALIDAÇÃO

        protected bool Validate()
        {
            // Checks run in order and stop at the first failure, so the user sees one dialog at a
            // time.
            if (string.IsNullOrWhiteSpace(UserModel.Username))
            {
                _messageDialogManager.Show("Nome de utilizador inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            // Compares with the lowercased form: "Ana" fails, "ana" passes.
            if (UserModel.Username != UserModel.Username.ToLower())
            {
                _messageDialogManager.Show("O nome de utilizador só pode conter letras minúsculas.", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(UserModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            // The PIN is optional: blank skips the check, otherwise the length must be exactly 6,
            // so "12345" fails.
            if (!string.IsNullOrWhiteSpace(UserModel.PinCode))
            {
                if (UserModel.PinCode.Length != 6)
                {
                    _messageDialogManager.Show("O Código PIN tem que ter 6 caracteres", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }
            }

            // Only a new record (no Id) must have a password; for an existing one, Save sets no
            // new hash when the box is left empty.
            if (!UserModel.Id.HasValue && string.IsNullOrWhiteSpace(Password))
            {
                _messageDialogManager.Show("Palavra Passe inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        protected async Task<bool> ValidateDatabase()
        {
            var user = await _userService.FindByUsernameAsync(UserModel.Username);
            // A match with the same Id is the record being edited; for a new record Id is null, so
            // any match counts as a clash.
            if (user != null && user.Id != UserModel.Id)
            {
                _messageDialogManager.Show("O Nome de Utilizador já está a ser utilizador por outro utilizador", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            bool pinCodeUsed = await _userService.PinCodeExistsAsync(UserModel.PinCode, UserModel.Id);
            if (pinCodeUsed)
            {
                _messageDialogManager.Show("O Código PIN já está a ser utilizador por outro utilizador", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        // PROPRIEDADES

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private UserModel userModel  = new UserModel();

        /// <summary>
        /// Kept outside UserModel; Save hashes it with BCrypt before setting it on the entity.
        /// </summary>
        [ObservableProperty]
        public string password = "";

        // COMMANDS

        [RelayCommand]
        public async Task Save()
        {
            // Validate
            if (!Validate())
                return;
            // Validate runs outside the try because it only shows dialogs; the server checks and
            // the save can throw, so they sit inside it.
            try
            {
                if (!await ValidateDatabase())
                    return;

                // Save
                var user = UserModel.GetUser();

                if (!string.IsNullOrWhiteSpace(Password))
                    user.Password = BCrypt.Net.BCrypt.HashPassword(Password);

                // Chosen before SaveAsync, which returns the record with an Id, so a new record
                // still reads as created.
                string message = user.Id == null ? "Registo Criado!" : "Registo Atualizado!";

                user = await _userService.SaveAsync(user);
                // Reloads from the server so the screen shows the stored values and the password
                // box is cleared.
                await LoadUserAsync(user.Id!.Value);

                _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception e)
            {
                StringBuilder sb = new StringBuilder();
                // Walks the InnerException chain, one line per level: an outer "A" wrapping "B"
                // gives "Erro: A" and "B" on two lines.
                while (e != null)
                {
                    sb.AppendLine(e.Message);
                    e = e.InnerException!;
                }
                _messageDialogManager.Show("Erro: " + sb?.ToString(), "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            PrepareNewUser();
        }

        // Duplicate and Delete need a stored record, one with an Id.
        private bool CanDuplicate() => UserModel.Id != null;
        private bool CanDelete() => UserModel.Id != null;

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateUser();
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Anything but OK cancels before the service is called.
            if (_messageDialogManager.Show("Tem a certeza que quer apagar este utilizador?", "Confirmação", MessageDialogButton.OKCancel, MessageDialogIcon.Question) != MessageDialogResult.OK)
                return;

            try
            {
                await _userService.DeleteAsync(UserModel.GetUser());
                // Replacing UserModel with a blank one re-evaluates Duplicate and Delete, which
                // turn off because the new model has no Id.
                PrepareNewUser();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar utilizador: " + ex.Message, "Apagar Utilizador", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private async Task First()
        {
            var user = await _userService.GetFirstAsync();
            // Skips the reload when the first record is already shown, since reloading would clear
            // a typed password.
            if (user == null || user.Id == UserModel.Id)
                return;

            await LoadUserAsync(user.Id!.Value);
        }

        [RelayCommand]
        private async Task Next()
        {
            // An unsaved record has no position to move from, so Next does nothing.
            if (UserModel.Id == null)
                return;

            var user = await _userService.GetNextAsync(UserModel.Id!.Value);
            if (user == null || user.Id == UserModel.Id)
                return;

            await LoadUserAsync(user.Id!.Value);
        }

        [RelayCommand]
        private async Task Previous()
        {
            // Same rule as Next: without an Id there is nothing to step back from.
            if (UserModel.Id == null)
                return;

            var user = await _userService.GetPreviousAsync(UserModel.Id!.Value);
            if (user == null || user.Id == UserModel.Id)
                return;

            await LoadUserAsync(user.Id!.Value);
        }

        [RelayCommand]
        private async Task Last()
        {
            // Mirrors First: a reload happens only when the last record differs from the one
            // shown.
            var user = await _userService.GetLastAsync();
            if (user == null || user.Id == UserModel.Id)
                return;

            await LoadUserAsync(user.Id!.Value);
        }
    }
}
