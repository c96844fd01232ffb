/*
 * Loads the shippings (EX) that match the series and customer filters when built, and shows those
 * not finished, newest first. Confirm is enabled only while one is selected and raises
 * RequestClose with true and that shipping; Cancel raises it with false and null. Services come
 * from the service locator. Loading starts in the constructor without being awaited and reports
 * its own errors.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels
{
    /// <summary>
    /// Lists the shippings (EX) of a series, and of a customer when one is given, that are not yet
    /// finished; Confirm hands back the one chosen so the shipping screen can reopen it.
    /// </summary>
    public partial class SearchOpenShippingsDialogViewModel : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        /// <summary>
        /// Both are passed as given to GetAllOfTypeSeriesAndCustomer; how a null is treated there
        /// is up to that service.
        /// </summary>
        private readonly Guid? _seriesId;
        private readonly Guid? _customerId;

        public event Action<bool, Document?>? RequestClose;

        public ObservableCollection<Document> Items { get; } = [];

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
        private Document? selectedItem;

        public SearchOpenShippingsDialogViewModel(Guid? seriesId, Guid? customerId)
        {
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _seriesId = seriesId;
            _customerId = customerId;

            _ = RefreshAsync();
        }

        public async Task RefreshAsync()
        {
            try
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                var shippingType = documentTypes.First(dt => dt.Code == "EX");
                // Only the status is included, since the filter below reads nothing else; a
                // shipping without a status counts as not finished.
                var documents = await _documentService.GetAllOfTypeSeriesAndCustomer(shippingType.Id!.Value, _seriesId, _customerId, ["DocumentStatus"]);

                // Cleared only after both queries succeed, so a failed refresh leaves the previous
                // list in place.
                Items.Clear();
                foreach (var document in documents.Where(d => d.DocumentStatus?.Code != "finished").OrderByDescending(d => d.Date))
                {
                    Items.Add(document);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        [RelayCommand(CanExecute = nameof(CanConfirm))]
        public void Confirm()
        {
            // This guard repeats CanConfirm for direct calls that bypass the command.
            if (SelectedItem == null)
            {
                return;
            }
            RequestClose?.Invoke(true, SelectedItem);
        }

        private bool CanConfirm() => SelectedItem != null;

        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }
    }
}
