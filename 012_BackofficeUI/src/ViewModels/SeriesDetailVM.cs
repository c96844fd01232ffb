/*
 * Backs a form for creating, editing, duplicating, deleting and browsing series records one at a
 * time. The constructor resolves the series service and dialog manager, then starts loading either
 * a blank series or the one with the given id without waiting for it. Every command works through
 * SeriesModel: loading, navigating, saving or deleting replaces it with a new instance. Replacing
 * it re-evaluates whether Duplicate and Delete can run. Validation and service errors are reported
 * through dialogs rather than thrown to the caller.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Text;

namespace Backoffice.UI.ViewModels
{
	public partial class SeriesDetailVM : ObservableObject
	{
		private readonly ISeriesService _seriesService;
		private readonly IMessageDialogManager _messageDialogManager;

		/// <summary>
		/// Can-execute is refreshed only when the whole model is replaced, so changing a field on
		/// the current model does not re-enable Duplicate or Delete.
		/// </summary>
		[ObservableProperty, NotifyCanExecuteChangedFor(nameof(DuplicateCommand)), NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
		public SeriesModel seriesModel = new();

		public SeriesDetailVM(Guid? seriesId = null)
		{
			_seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
			_messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
			// The task is discarded, so the constructor returns before loading finishes;
			// InitializeAsync catches its own exceptions and shows them in a dialog.
			_ = InitializeAsync(seriesId);
		}

		private async Task InitializeAsync(Guid? seriesId)
		{
			try
			{
				if (seriesId == null)
				{
					PrepareNewSeries();
					return;
				}
				await LoadSeriesAsync(seriesId.Value);
			}
			catch (Exception ex)
			{
				_messageDialogManager.Show(ex.Message, "");
			}
		}

		protected void PrepareNewSeries() => SeriesModel = new SeriesModel { Active = true };

		protected void DuplicateSeries()
		{
			var s = SeriesModel.GetSeries();
			// Clearing Id makes the copy unsaved, so Save creates a new record. Clearing Code
			// means Validate rejects it until the user enters a new code. A series named "Vendas"
			// becomes "Vendas (copia)".
			s.Id = null;
			s.Code = string.Empty;
			s.Name = s.Name + " (copia)";
			SeriesModel = new SeriesModel(s);
		}

		protected async Task LoadSeriesAsync(Guid seriesId)
		{
			// A missing record throws here; InitializeAsync and Save catch it and show the
			// message.
			var s = await _seriesService.FindByIdAsync(seriesId) ?? throw new Exception("Serie não encontrada");
			SeriesModel = new SeriesModel(s);
		}

		protected bool Validate()
		{
			if (string.IsNullOrWhiteSpace(SeriesModel.Code))
			{
				_messageDialogManager.Show(
					messageBoxText: "Código inválido ou vazio",
					caption: "Erro Validação",
					button: MessageDialogButton.OK,
					icon: MessageDialogIcon.Error);
				return false;
			}

			if (string.IsNullOrWhiteSpace(SeriesModel.Name))
			{
				_messageDialogManager.Show(
					messageBoxText: "Nome inválido ou vazio",
					caption: "Erro Validação",
					button: MessageDialogButton.OK,
					icon: MessageDialogIcon.Error);
				return false;
			}
			return true;
		}

		protected async Task<bool> ValidateDatabase()
		{
			var exists = await _seriesService.FindByCodeAsync(SeriesModel.Code);
			// A match on the same Id is the record being updated, so keeping its own code passes.
			// A match on a different Id, or any match while Id is null, fails.
			if (exists is not null && exists.Id != SeriesModel.Id)
			{
				_messageDialogManager.Show(
					messageBoxText: "Código já existe",
					caption: "Erro Validação",
					button: MessageDialogButton.OK,
					icon: MessageDialogIcon.Error);
				return false;
			}

			return true;
		}

		[RelayCommand]
		public async Task Save()
		{
			// Field checks run before the try block, so an empty code or name never reaches the
			// database lookup.
			if (!Validate())
				return;

			try
			{
				if (!await ValidateDatabase())
					return;

				var me = SeriesModel.GetSeries();
				// The message is chosen before saving because SaveAsync returns the record with
				// its Id set.
				string message = me.Id == null ? "Registo Criado!" : "Registo Atualizado!";

				me = await _seriesService.SaveAsync(me);

				// Reloading replaces the model with the stored record, which sets the new Id and
				// enables Duplicate and Delete.
				await LoadSeriesAsync(me.Id!.Value);

				_messageDialogManager.Show(
					messageBoxText: message,
					caption: "Successo",
					button: MessageDialogButton.OK,
					icon: MessageDialogIcon.Information);
			}
			catch (Exception ex)
			{
				StringBuilder sb = new();
				// Walks the inner-exception chain and puts each message on its own line.
				while (ex != null)
				{
					sb.AppendLine(ex.Message);
					ex = ex.InnerException;
				}

				_messageDialogManager.Show(
					messageBoxText: "Erro: " + sb.ToString(),
					caption: "Erro",
					button: MessageDialogButton.OK,
					icon: MessageDialogIcon.Error);
			}
		}

		[RelayCommand]
		private void New()
		{
			PrepareNewSeries();
		}

		protected bool CanDuplicate()
		{
			// Only a saved record can be duplicated.
			return SeriesModel.Id != null;
		}

		[RelayCommand(CanExecute = nameof(CanDuplicate))]
		private void Duplicate()
		{
			DuplicateSeries();
		}

		protected bool CanDelete()
		{
			// Only a saved record can be deleted.
			return SeriesModel.Id != null;
		}

		[RelayCommand(CanExecute = nameof(CanDelete))]
		private async Task Delete()
		{
			if (_messageDialogManager.Show("Tem a certeza que quer apagar esta série?", "Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Warning) != MessageDialogResult.Yes)
				return;

			try
			{
				await _seriesService.DeleteAsync(SeriesModel.GetSeries());
				// Resetting to a blank series clears Id, which disables Duplicate and Delete.
				PrepareNewSeries();
			}
			catch (Exception ex)
			{
				_messageDialogManager.Show("Erro ao apagar série: " + ex.Message, "Apagar Série", MessageDialogButton.OK, MessageDialogIcon.Error);
			}
		}

		[RelayCommand]
		private async Task First()
		{
			var s = await _seriesService.GetFirstAsync();
			// Skips the reload when the record is already shown.
			if (s is null || s.Id == SeriesModel.Id)
				return;

			await LoadSeriesAsync(s.Id.Value);
		}

		[RelayCommand]
		private async Task Next()
		{
			// Relative navigation needs a saved record, so an unsaved new series stays as it is.
			if (SeriesModel.Id is null)
				return;

			var s = await _seriesService.GetNextAsync(SeriesModel.Id.Value);

			if (s is null || s.Id == SeriesModel.Id)
				return;

			await LoadSeriesAsync(s.Id.Value);
		}

		[RelayCommand]
		private async Task Previous()
		{
			if (SeriesModel.Id is null)
				return;

			var s = await _seriesService.GetPreviousAsync(SeriesModel.Id.Value);

			if (s is null || s.Id == SeriesModel.Id)
				return;

			await LoadSeriesAsync(s.Id.Value);
		}

		[RelayCommand]
		private async Task Last()
		{
			var s = await _seriesService.GetLastAsync();

			if (s is null || s.Id == SeriesModel.Id)
				return;

			await LoadSeriesAsync(s.Id.Value);
		}
	}

}
