/*
 * Backs a dialog that edits an existing supplier receipt line or creates a new one, covering
 * product, unit and quantity, through a DocumentLineModel. Initialization reloads the unit list
 * first and then loads the line, because the line's unit is looked up in that list. Every path
 * ends through RequestClose. Save raises it with true and the built line once validation passes,
 * while Cancel and any initialization error raise it with false and null. A handler for unit
 * change events keeps the list current until that event fires.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class SupplierReceiptDetailViewModel : ObservableObject
    {
        /// <summary>
        /// These services are resolved from ServiceLocator in the constructor.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IUOMService _uomService;
        private readonly IUIThreadHelper _uiThreadHelper;

        [ObservableProperty]
        private DocumentLineModel documentLineModel = new();

        [ObservableProperty]
        private ObservableCollection<UOM> uoms = [];

        [ObservableProperty]
        protected DocumentLineAllocationModel selectedDocumentLineALlocation;

        /// <summary>
        /// Raised with true and the built line on a valid save, or with false and null on cancel or
        /// a failed load; the constructor subscribes first so it can mark the view model closed.
        /// </summary>
        public event Action<bool, DocumentLine> RequestClose;

        public SupplierReceiptDetailViewModel(DocumentLine documentLine = null)
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();

            // Any change to a unit anywhere reloads the list, so the dialog never offers a stale
            // set. The handler holds the view model only weakly and does nothing once it has asked
            // to close.
            var weakSelf = new WeakReference<SupplierReceiptDetailViewModel>(this);
            var closed = false;
            RequestClose += (_, _) => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<UOM>>(async evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    await self.RefreshUOMs();
                }
            });

            // The task is not awaited, so the constructor returns before units are loaded; errors
            // do not reach the caller and are handled by the catch in InitializeAsync.
            InitializeAsync(documentLine);
        }

        private async Task InitializeAsync(DocumentLine documentLine)
        {
            try
            {
                await RefreshDataAsync();

                if (documentLine == null)
                {
                    PrepareNewDocumentLine();
                    return;
                }

                // Runs only after the refresh, since it looks up the line's unit in Uoms.
                LoadDocumentLineAsync(documentLine);
            }
            catch (Exception ex)
            {
                // Any failure, such as a unit id missing from Uoms in LoadDocumentLineAsync, shows
                // the message and closes the dialog as not saved.
                _messageDialogManager.Show("Erro", ex.Message);
                RequestClose?.Invoke(false, null);
                return;
            }
        }

        protected async Task RefreshDataAsync()
        {
            await Task.WhenAll([
                RefreshUOMs()
            ]);
        }

        protected async Task RefreshUOMs()
        {
            // The reload runs on the UI thread because it changes Uoms, which the view binds to.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                List<UOM> uoms = await _uomService.GetAllAsync();

                // The selection is kept by Id, not by instance, because the reloaded list holds
                // new objects.
                var selectedUOMId = DocumentLineModel.UOM?.Id;

                Uoms.Clear();

                foreach (var item in uoms)
                {
                    Uoms.Add(item);
                }

                // Clearing first means a unit that is no longer returned stays unselected: if Id 5
                // was chosen and the new list lacks 5, FirstOrDefault yields null and Validate
                // later rejects the line.
                DocumentLineModel.UOM = null;

                if (selectedUOMId != null)
                {
                    DocumentLineModel.UOM = Uoms.FirstOrDefault(u => u.Id == selectedUOMId);
                }
            });
        }

        protected void PrepareNewDocumentLine()
        {
            DocumentLineModel = new DocumentLineModel();
        }

        protected void LoadDocumentLineAsync(DocumentLine documentLine)
        {
            if (documentLine.UOMId != null)
            {
                // First throws when the id is not in Uoms, and that exception is caught in
                // InitializeAsync.
                documentLine.UOM = Uoms.First(uom => uom.Id == documentLine.UOMId);
            }

            DocumentLineModel = new DocumentLineModel(documentLine);
        }

        [RelayCommand]
        void ProductSearch()
        {
            var dialog = new TerminalDialogs.ProductSearchDialog(null, ["UOM"]);
            // If the dialog is cancelled or returns no result, the current product stays as it
            // was.
            if (dialog.ShowDialog() == true && dialog.Result != null)
            {
                DocumentLineModel.Product = dialog.Result;
            }
        }

        [RelayCommand]
        void ProductClear()
        {
            DocumentLineModel.Product = null;
        }

        [RelayCommand]
        protected void AddDocumentLineAllocationCommand()
        {

        }

        [RelayCommand]
        protected void EditDocumentLineAllocation()
        {

        }

        [RelayCommand]
        protected void DeleteDocumentLineAllocation()
        {

        }

        private bool Validate()
        {
            // The checks run in order and stop at the first failure, so each attempt shows only
            // one message.
            if (DocumentLineModel.Product == null)
            {
                _messageDialogManager.Show("Produto inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            if (DocumentLineModel.UOM == null)
            {
                _messageDialogManager.Show("Unidade inválida ou vazia", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            // Both zero and negative quantities are rejected.
            if (DocumentLineModel.Quantity <= 0)
            {
                _messageDialogManager.Show("Quantidade inválida ou vazia", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        [RelayCommand]
        public void Save()
        {
            if (!Validate())
            {
                return;
            }

            // The line is built from the model only after every check has passed.
            RequestClose?.Invoke(true, DocumentLineModel.GetDocumentLine());
        }

        [RelayCommand]
        public async Task Cancel()
        {
            // Raising the event also sets the closed flag, so later unit changes stop refreshing
            // this instance.
            RequestClose?.Invoke(false, null);
            await Task.CompletedTask;
        }
    }
}
