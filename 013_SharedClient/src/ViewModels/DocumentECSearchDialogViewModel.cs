/*
 * Loads the customer's sales orders (EC) in the given series when built, and shows those that are
 * neither finished nor fully taken, oldest first. Confirm is enabled only while an order is
 * selected and raises RequestClose with true and that order; Cancel raises it with false and null.
 * Services come from the service locator, not the constructor's parameters. The caller's map of
 * used order lines is only read, to decide which orders to leave out.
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
    /// Lists a customer's unfinished sales orders (EC) in a series, with their lines, and hands back
    /// the one chosen. Orders whose every line is already taken (order id to line ids in
    /// usedDocumentLineIds) are left out.
    /// </summary>
    public partial class DocumentECSearchDialogViewModel : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly Guid _seriesId;
        private readonly Guid _customerId;
        /// <summary>
        /// Keyed by order id; each value holds the ids of that order's lines already taken. Only
        /// IsFullyUsed reads it.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> _usedDocumentLineIds;

        public event Action<bool, Document?>? RequestClose;

        public ObservableCollection<Document> Items { get; } = [];

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
        private Document? selectedItem;

        public DocumentECSearchDialogViewModel(Guid seriesId, Guid customerId, Dictionary<Guid, List<Guid>> usedDocumentLineIds)
        {
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _seriesId = seriesId;
            _customerId = customerId;
            _usedDocumentLineIds = usedDocumentLineIds;

            // Loading starts without being awaited, so Items fills after the constructor returns;
            // RefreshAsync catches its own errors and shows them.
            _ = RefreshAsync();
        }

        public async Task RefreshAsync()
        {
            try
            {
                var documentTypes = await _documentTypeService.GetAllAsync();
                // First throws when no type has code EC. The catch below then shows that error and
                // leaves Items unchanged, since it is cleared only after both queries succeed.
                var salesOrderType = documentTypes.First(dt => dt.Code == "EC");
                var documents = await _documentService.GetAllOfTypeSeriesAndCustomer(salesOrderType.Id!.Value, _seriesId, _customerId, ["DocumentStatus", "DocumentLines"]);

                Items.Clear();
                // Status and lines are included in the query because both filters here read them;
                // an order without a status counts as not finished.
                foreach (var document in documents.Where(d => d.DocumentStatus?.Code != "finished" && !IsFullyUsed(d)).OrderBy(d => d.Date))
                {
                    Items.Add(document);
                }
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "Erro", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }

        private bool IsFullyUsed(Document document)
        {
            if (document.Id == null || !_usedDocumentLineIds.TryGetValue(document.Id.Value, out var used))
            {
                return false;
            }
            var lines = document.DocumentLines ?? [];
            // Example: with used lines {L1, L2} for order A, an A with lines L1 and L2 is fully
            // used and hidden, while an A with L1, L2 and L3 is shown. An order with no lines,
            // with a line lacking an id, or with no entry in the map stays in the list.
            return lines.Count > 0 && lines.All(l => l.Id != null && used.Contains(l.Id.Value));
        }

        [RelayCommand(CanExecute = nameof(CanConfirm))]
        public void Confirm()
        {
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
