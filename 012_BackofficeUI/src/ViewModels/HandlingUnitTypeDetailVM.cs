/*
 * A detail view model for one handling unit type record. It either loads a record by id or starts
 * a blank active one. It validates code and name, saves through the service and reloads the
 * result, and can duplicate the record or delete it after confirmation. It also steps to the
 * first, next, previous or last record. All screen state lives in HandlingUnitTypeModel, and every
 * change replaces it as a whole. Errors and confirmations go through the message dialog manager.
 */
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels
{
    public partial class HandlingUnitTypeDetailVM : ObservableObject
    {
        #region Declarations
        /// <summary>
        /// Resolved from the service locator in the constructor; it handles lookup, saving,
        /// deleting and first/next/previous/last navigation.
        /// </summary>
        private readonly IHandlingUnitTypeService _handlingUnitTypeService;

        private readonly IMessageDialogManager _messageDialogManager;
        #endregion Declarations

        #region Observable Properties
        /// <summary>
        /// Each assignment through the generated property raises CanExecuteChanged for Duplicate
        /// and Delete, so their enablement follows whether the current model has an Id; changing
        /// fields inside the model does not raise it.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private HandlingUnitTypeModel handlingUnitTypeModel = new();
        #endregion Observable Properties

        #region Constructor
        /// <summary>
        /// Both services must be registered before construction. InitializeAsync starts without
        /// being awaited, so the view first binds to the default empty model, which is replaced
        /// once loading finishes.
        /// </summary>
        public HandlingUnitTypeDetailVM(Guid? handlingUnitTypeId = null)
        {
            _handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            InitializeAsync(handlingUnitTypeId);
        }
        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// With a null id a blank record is prepared; otherwise the record is loaded. Any
        /// exception, including the not-found one thrown by LoadHandlingUnitTypeAsync, is shown in
        /// a dialog instead of escaping, because no caller awaits this task.
        /// </summary>
        private async Task InitializeAsync(Guid? handlingUnitTypeId)
        {
            try
            {
                if (!handlingUnitTypeId.HasValue)
                {
                    PrepareNewHandlingUnitType();
                    return;
                }
                await LoadHandlingUnitTypeAsync(handlingUnitTypeId.Value);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message,
                                    "Error - HandlingUnitDetailVM.InitializeAsync",
                                    MessageDialogButton.OK,
                                    MessageDialogIcon.None);
            }
        }
        #endregion Private Methods

        #region Protected

        protected void PrepareNewHandlingUnitType()
        {
            // A new record starts with Active set and a null Id, which disables Duplicate and
            // Delete.
            HandlingUnitTypeModel = new HandlingUnitTypeModel()
            {
                Active = true
            };
        }

        /// <summary>
        /// Clearing Id makes Save treat the copy as a create. Blanking Code means Validate rejects
        /// the copy until a new code is typed. A name of "Palete" becomes "Palete (copia)".
        /// </summary>
        protected void DuplicateHandlingUnitType()
        {
            //Clone current model and prepare new model
            HandlingUnitType handlingUnitType = HandlingUnitTypeModel.GetHandlingUnitType();
            handlingUnitType.Id = null;
            handlingUnitType.Code = string.Empty;
            handlingUnitType.Name += " (copia)";
            HandlingUnitTypeModel = new HandlingUnitTypeModel(handlingUnitType);
        }

        /// <summary>
        /// Throws when the id is not found. InitializeAsync and Save catch this and show it in a
        /// dialog, while the navigation commands let it propagate to the command.
        /// </summary>
        protected async Task LoadHandlingUnitTypeAsync(Guid handlingUnitTypeId)
        {
            var handlingUnitType = await _handlingUnitTypeService.FindByIdAsync(handlingUnitTypeId);
            if (handlingUnitType == null)
            {
                throw new Exception("Unidade de Manuseamento não encontrada");
            }
            HandlingUnitTypeModel = new HandlingUnitTypeModel(handlingUnitType);
        }

        /// <summary>
        /// Code is checked before Name and the check stops at the first failure, so one save
        /// attempt shows at most one message. Whitespace-only text counts as empty.
        /// </summary>
        protected bool Validate()
        {
            if (String.IsNullOrWhiteSpace(HandlingUnitTypeModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio",
                                "Erro Validação",
                                MessageDialogButton.OK,
                                MessageDialogIcon.Error);
                return false;
            }

            if (String.IsNullOrWhiteSpace(HandlingUnitTypeModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio",
                                "Erro Validação",
                                MessageDialogButton.OK,
                                MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        protected async Task<bool> ValidateDatabase()
        {
            return await Task.FromResult(true);
        }
        #endregion Protected

        #region Commands
        /// <summary>
        /// Steps run in this order: local validation, the database check, save, reload, and then
        /// the success message. The create or update wording is chosen before SaveAsync, while a
        /// null Id still marks a new record. The returned entity's Id is then read with .Value, so
        /// SaveAsync has to return an entity that carries an Id.
        /// </summary>
        [RelayCommand]
        public async Task Save()
        {
            if (!Validate())
            {
                return;
            }
            try
            {
                if (!await ValidateDatabase())
                {
                    return;
                }
                HandlingUnitType handlingUnitType = HandlingUnitTypeModel.GetHandlingUnitType();
                string msg = handlingUnitType.Id == null ? "Registo Criado!" : "Registo Atualizado!";
                handlingUnitType = await _handlingUnitTypeService.SaveAsync(handlingUnitType);
                // Reload handling unit type to include any calculated fields
                await LoadHandlingUnitTypeAsync(handlingUnitType.Id.Value);
                _messageDialogManager.Show(msg,
                                "Successo",
                                MessageDialogButton.OK,
                                MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                // Walks the InnerException chain and writes one message per line, so an outer
                // exception that wraps one inner exception produces two lines.
                StringBuilder sb = new StringBuilder();
                while (ex != null)
                {
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }
                _messageDialogManager.Show("Erro: " + sb.ToString(),
                                "Erro",
                                MessageDialogButton.OK,
                                MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private void New()
        {
            PrepareNewHandlingUnitType();
        }

        protected bool CanDuplicate()
        {
            // Only a saved record can be duplicated.
            return HandlingUnitTypeModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {
            DuplicateHandlingUnitType();
        }

        protected bool CanDelete()
        {
            // Only a saved record can be deleted.
            return HandlingUnitTypeModel.Id != null;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            // Only an explicit Yes continues; any other result cancels with nothing changed.
            if (_messageDialogManager.Show("Tem a certeza que quer apagar este tipo de unidade de manuseamento?",
                        "Confirmação",
                            MessageDialogButton.YesNo,
                            MessageDialogIcon.Question) != Shared.Client.Enums.MessageDialogResult.Yes)
            {
                return;
            }
            try
            {
                // On success the form resets to a blank new record; on failure the deleted-or-not
                // record stays loaded and the error is shown.
                await _handlingUnitTypeService.DeleteAsync(HandlingUnitTypeModel.GetHandlingUnitType());
                PrepareNewHandlingUnitType();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show("Erro ao apagar o tipo de unidade: " + ex.Message,
                    "Apagar Tipo de Unidade de Manuseio",
                    MessageDialogButton.OK,
                    MessageDialogIcon.Error);
            }
        }

        [RelayCommand]
        private async Task First()
        {
            // Nothing is reloaded when there is no record or the result is already the one on
            // screen.
            HandlingUnitType? handlingUnitType = await _handlingUnitTypeService.GetFirstAsync();
            if (handlingUnitType == null || handlingUnitType.Id == HandlingUnitTypeModel.Id)
            {
                return;
            }
            await LoadHandlingUnitTypeAsync(handlingUnitType.Id!.Value);
        }

        [RelayCommand]
        private async Task Next()
        {
            // An unsaved record has no Id to step from, so Next does nothing until a saved record
            // is loaded.
            if (!HandlingUnitTypeModel.Id.HasValue)
            {
                return;
            }
            // A null result or one with the current Id leaves the form unchanged.
            HandlingUnitType? handlingUnitType = await _handlingUnitTypeService.GetNextAsync(HandlingUnitTypeModel.Id!.Value);
            if (handlingUnitType == null || handlingUnitType.Id == HandlingUnitTypeModel.Id)
            {
                return;
            }
            await LoadHandlingUnitTypeAsync(handlingUnitType.Id!.Value);
        }

        [RelayCommand]
        private async Task Previous()
        {
            // The same guard as Next: a record without an Id has no position to step back from.
            if (!HandlingUnitTypeModel.Id.HasValue)
            {
                return;
            }
            // A null result or one with the current Id leaves the form unchanged.
            HandlingUnitType? handlingUnitType = await _handlingUnitTypeService.GetPreviousAsync(HandlingUnitTypeModel.Id!.Value);
            if (handlingUnitType == null || handlingUnitType.Id == HandlingUnitTypeModel.Id)
            {
                return;
            }
            await LoadHandlingUnitTypeAsync(handlingUnitType.Id!.Value);
        }

        [RelayCommand]
        private async Task Last()
        {
            // As in First, the load is skipped when nothing is returned or the last record is
            // already displayed.
            HandlingUnitType? handlingUnitType = await _handlingUnitTypeService.GetLastAsync();
            if (handlingUnitType == null || handlingUnitType.Id == HandlingUnitTypeModel.Id)
            {
                return;
            }
            await LoadHandlingUnitTypeAsync(handlingUnitType.Id!.Value);
        }
        #endregion Commands
    }
}
