/*
 * Loads one egg size record by id into an observable EggSizeModel, then lets the user save it and
 * move through records with first, next, previous and last commands. The constructor gets both
 * services from ServiceLocator and starts the load. Each successful load or save replaces
 * EggSizeModel with a new instance built from an entity the service returns, so bindings see a
 * fresh object. Errors are shown through the message dialog manager. A failed initial load also
 * raises RequestClose so the host can close the view.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Backoffice.UI.ViewModels
{
    public partial class EggSizeDetailVM : ObservableObject
    {
        /// <summary>
        /// Raised only by InitializeAsync when the initial load throws, after the error dialog has
        /// been shown.
        /// </summary>
        public event Action? RequestClose;

        #region Services

        private readonly IEggSizeService _eggSizeService;
        private readonly IMessageDialogManager _messageDialogManager;

        #endregion

        #region Properties

        /// <summary>
        /// Assigning a new model through the generated setter also re-queries CanExecute for the
        /// Duplicate and Delete commands.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
        private EggSizeModel eggSizeModel = new EggSizeModel();

        #endregion

        #region Constructor

        public EggSizeDetailVM(Guid eggSizeId)
        {
            _eggSizeService = ServiceLocator.GetRequiredService<IEggSizeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();

            // The returned task is not awaited, so the constructor returns before the record
            // arrives and EggSizeModel stays the empty default until then.
            InitializeAsync(eggSizeId);
        }

        private async Task InitializeAsync(Guid eggSizeId)
        {
            try
            {
                await LoadEggSizeAsync(eggSizeId);
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show($"Erro ao carregar o tamanho de ovo: {ex.Message}", "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
                RequestClose?.Invoke();
            }
        }

        private async Task LoadEggSizeAsync(Guid eggSizeId)
        {
            var eggSize = await _eggSizeService.FindByIdAsync(eggSizeId);
            // A missing record is turned into an exception, so a caller's catch block handles it
            // the same way as a service failure.
            if (eggSize == null)
                throw new Exception("Tamanho de Ovo não encontrado");
            EggSizeModel = new EggSizeModel(eggSize);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks Code before Name and stops at the first failure, so at most one dialog appears.
        /// Whitespace-only values count as empty.
        /// </summary>
        protected bool Validate()
        {
            if (string.IsNullOrWhiteSpace(EggSizeModel.Code))
            {
                _messageDialogManager.Show("Código inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (string.IsNullOrWhiteSpace(EggSizeModel.Name))
            {
                _messageDialogManager.Show("Nome inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        #endregion

        #region Commands

        [RelayCommand]
        public async Task Save()
        {
            if (!Validate()) return;

            var entity = EggSizeModel.GetEggSize();

            // The message is chosen before SaveAsync because the saved entity comes back with an
            // Id. A null Id here means a create.
            string str = entity.Id == null ? "Registo Criado!" : "Registo Atualizado!";
            try
            {
                entity = await _eggSizeService.SaveAsync(entity);
                // Reloads by the saved Id rather than wrapping the returned entity, so the model
                // shows what the service returns on a fresh lookup.
                await LoadEggSizeAsync(entity.Id!.Value);

                _messageDialogManager.Show(str, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
            catch (Exception ex)
            {
                var errorBuilder = new StringBuilder();
                // Walks the InnerException chain and writes one message per line. An outer
                // exception wrapping one inner exception gives two lines.
                while (ex != null)
                {
                    errorBuilder.AppendLine(ex.Message);
                    ex = ex.InnerException!;
                }

                _messageDialogManager.Show("Erro: " + errorBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }
        }

        /// <summary>
        /// CanNew, CanDuplicate and CanDelete all return false, so these three commands stay
        /// disabled and their bodies are never reached from the UI.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanNew))]
        private void New()
        {

        }
        private bool CanNew()
        {
            return false;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicate))]
        private void Duplicate()
        {

        }
        protected bool CanDuplicate()
        {
            return false;
        }

        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete()
        {
            await Task.CompletedTask;
        }
        protected bool CanDelete()
        {
            return false;
        }

        [RelayCommand]
        private async Task First()
        {
            var entity = await _eggSizeService.GetFirstAsync();

            // Returns early when there is no record or the record is already shown, which avoids a
            // second fetch and a needless model replacement.
            if (entity == null || entity.Id == EggSizeModel.Id)
                return;

            await LoadEggSizeAsync(entity.Id!.Value);
        }

        [RelayCommand]
        private async Task Next()
        {
            // Next and Previous use the current Id as their anchor, so a model without an Id does
            // nothing.
            if (EggSizeModel.Id == null)
                return;

            var entity = await _eggSizeService.GetNextAsync(EggSizeModel.Id!.Value);

            if (entity == null || entity.Id == EggSizeModel.Id)
                return;

            await LoadEggSizeAsync(entity.Id!.Value);
        }

        [RelayCommand]
        private async Task Previous()
        {
            if (EggSizeModel.Id == null)
                return;

            var entity = await _eggSizeService.GetPreviousAsync(EggSizeModel.Id!.Value);

            if (entity == null || entity.Id == EggSizeModel.Id)
                return;

            await LoadEggSizeAsync(entity.Id!.Value);
        }

        [RelayCommand]
        private async Task Last()
        {
            var entity = await _eggSizeService.GetLastAsync();

            if (entity == null || entity.Id == EggSizeModel.Id)
                return;

            await LoadEggSizeAsync(entity.Id!.Value);
        }

        #endregion
    }
}
