/*
 * Backs the screen for a return document of type "RM". The constructor gets its services from
 * ServiceLocator, subscribes to product updates and starts loading without waiting for it to
 * finish. Loading fetches the document types and units of measure first, and only then wraps the
 * passed document in a DocumentModel. Validate checks the model in a fixed order and shows warning
 * dialogs. RequestClose is the only signal to the view to close. Cancel and a failed load raise
 * it, and raising it also stops the product-update handler from running.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.ComponentModel;
using System.Windows;
using Shared.Client.Services;
using System.Diagnostics.CodeAnalysis;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentRMReturnVM : ObservableObject
    {
        #region props

        /// <summary>
        /// Starts as an empty DocumentModel so bindings and RefreshLines have an object to use
        /// until InitializeAsync replaces it with one built from the passed document.
        /// </summary>
        [ObservableProperty, AllowNull]
        private DocumentModel documentModel = new DocumentModel();

        /// <summary>
        /// RefreshUOMs replaces this list as a whole rather than adding to it.
        /// </summary>
        [ObservableProperty]
        public List<UOM> uoms = new List<UOM>();

        [ObservableProperty]
        public DocumentLineModel selectedLine;

        #endregion props

        #region fields

        private readonly IEntityEventStore _entityEventStore;
        private readonly SessionManager _sessionManager;
        private readonly IDocumentService _documentService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly ILogger<DocumentRMReturnVM> _logger;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IUOMService _uomService;

        //document type
        private DocumentType _rmDocumentType;

        #endregion fields

        #region events

        /// <summary>
        /// Raised by Cancel and by a failed load. The constructor attaches its own handler first,
        /// so raising this also sets the flag that turns off the product-update handler.
        /// </summary>
        public event Action RequestClose;

        #endregion

        #region ctor

        /// <summary>
        /// Each service is resolved with GetRequiredService, so a missing registration throws here,
        /// before any loading starts.
        /// </summary>
        public DocumentRMReturnVM(Document document)
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
            _logger = ServiceLocator.GetRequiredService<ILogger<DocumentRMReturnVM>>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _productService = ServiceLocator.GetRequiredService<IProductService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _uomService = ServiceLocator.GetRequiredService<IUOMService>();

            // Any product update, for any product, triggers a refresh of every line that has a
            // product; the handler does not await RefreshLines. The handler holds the view model
            // only weakly and does nothing once it has asked to close.
            var weakSelf = new WeakReference<DocumentRMReturnVM>(this);
            var closed = false;
            RequestClose += () => closed = true;
            _entityEventStore.RegisterHandler<EntityUpdatedEvent<Product>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshLines();
                }
            });

            // The returned task is discarded, so InitializeAsync must catch its own exceptions,
            // and the constructor returns while data is still loading.
            _ = InitializeAsync(document);
        }
     
        /// <summary>
        /// RefreshData runs first so that _rmDocumentType and Uoms are set before DocumentModel is
        /// replaced. Any exception is logged, shown to the user and followed by a close request.
        /// </summary>
        private async Task InitializeAsync(Document document)
        {
            try
            {
                await RefreshData();
                DocumentModel = new DocumentModel(document);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, nameof(DocumentRMReturnVM) + "." + nameof(InitializeAsync));
                _messageDialogManager.Show(ex.Message, "Erro interno");
                RequestClose?.Invoke();
            }
        }

        protected async Task RefreshData()
        {
            var documentTypes = await _documentTypeService.GetAllAsync();
            // First throws when no document type has the code "RM". InitializeAsync catches that,
            // shows the message and closes the view.
            _rmDocumentType = documentTypes.First(t => t.Code == "RM");

            // The collection expression currently holds a single refresh. Further refresh tasks
            // added to it would run concurrently and would all be awaited.
            await Task.WhenAll([
                RefreshUOMs()
                ]);
        }

        protected async Task RefreshLines()
        {
            // The loop runs inside RunOnUIThreadAsync so that the Product assignments, and any
            // change notifications they raise, happen on the UI thread. Lines are reloaded one at
            // a time, each awaited before the next.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                foreach (var documentLineModel in DocumentModel.DocumentLines)
                {
                    if (documentLineModel.Product != null)
                    {
                        // The product is fetched again by its id with the five listed navigation
                        // properties included. The line gets a new object instead of an in-place
                        // update, so bindings on Product see the new instance.
                        documentLineModel.Product = await _productService.FindByIdAsync((Guid)documentLineModel.Product.Id, new[] { nameof(Product.EggProductionSystem), nameof(Product.ProductType), nameof(Product.ProductPackagings), nameof(Product.StockTrackingType), nameof(Product.UOM) });
                    }
                }
            });
        }

        protected async Task RefreshUOMs()
        {
            // Uoms is a plain List, so a newly filled list is assigned to raise the change
            // notification to bindings.
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var uoms = await _uomService.GetAllAsync();
                var loadedUoms = new List<UOM>();
                foreach (UOM uom in uoms)
                {
                    loadedUoms.Add(uom);
                }
                Uoms = loadedUoms;
            });
        }

        #endregion

        #region event handlers

        private void DocumentModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocumentModel.Supplier))
            {
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Only raises RequestClose; nothing is saved or rolled back here.
        /// </summary>
        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke();
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, which shows one warning and
        /// returns false. Only the finished-status branch can ask the user a question, and there
        /// answering Yes lets validation pass.
        /// </summary>
        protected async Task<bool> Validate()
        {
            // validating document type
            if (_rmDocumentType == null)
            {
                _messageDialogManager.Show("Tipo de documento inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                return false;
            }
            // _rmDocumentType only proves that the "RM" type was loaded; this check requires the
            // model itself to carry a document type.
            if (DocumentModel.DocumentType == null)
            {
                _messageDialogManager.Show("Tipo de documento inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                return false;
            }

            //validating document status
            if (DocumentModel.DocumentStatus == null)
            {
                _messageDialogManager.Show("Estado de documento inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                return false;
            }

            //validating doc lines
            if (DocumentModel.DocumentLines.Where(dl => dl.Product != null).Count() == 0)
            {
                _messageDialogManager.Show("Sem linhas", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                return false;
            }
            foreach (DocumentLineModel dl in DocumentModel.DocumentLines)
            {
                // validating UOM
                if (dl.DocumentLineType != DocumentLineType.Empty)
                {
                    if (!dl.UOMId.HasValue)
                    {
                        _messageDialogManager.Show("Existem linhas sem unidade", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                        return false;
                    }
                    foreach (DocumentLineAllocationModel allocation in dl.DocumentLineAllocations)
                    {
                        if (allocation.DestinationLocation == null)
                        {
                            _messageDialogManager.Show("Existem linhas sem Localidade Destino", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                            return false;
                        }
                        // A lot is required and must have a code that is not blank. A code of
                        // whitespace only is rejected in the same way as a missing lot.
                        if (allocation.Lot == null || string.IsNullOrWhiteSpace(allocation.Lot.Code))
                        {
                            _messageDialogManager.Show("Existem linhas sem Lote atribuido", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                            return false;
                        }
                    }
                }
            }
            // The quantity rules apply only when the status code is exactly "finished", compared
            // with case sensitivity.
            if (DocumentModel.DocumentStatus.Code == "finished")
            {
                //protection for closing documents without allocations and with different quantities
                //operação nao permitida
                if (DocumentModel.DocumentLines.SelectMany(dl => dl.DocumentLineAllocations).Sum(dla => dla.Quantity) == 0)
                {
                    _messageDialogManager.Show("Para fechar o documento tem que haver algo a movimentar", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Warning);
                    return false;
                }
                // Asks for confirmation when any line has more allocated than ordered, e.g.
                // ordered 5 with allocations 3 and 4 gives 7 > 5; answering Yes continues, any other
                // result aborts.
                if (DocumentModel.DocumentLines.Any(dl => dl.OrderedQuantity < dl.DocumentLineAllocations.Sum(dla => dla.Quantity)))
                {
                    var dlgResult = _messageDialogManager.Show(
                        $"Existem linha não satisfeitas\n Tem a certeza que quer fechar o documento?",
                        "Confirmação",
                        MessageDialogButton.YesNo,
                        MessageDialogIcon.Question);
                    if (dlgResult != MessageDialogResult.Yes)
                    {
                        return false;
                    }
                }

            }

            return await Task.FromResult(true);
        }

        [RelayCommand(CanExecute = nameof(CanReturn))]
        private async Task Return()
        {
            await Task.CompletedTask;
        }

        protected bool CanReturn()
        {
            return true;
        }

        [RelayCommand]
        private async Task ReturnEverything()
        {
            await Task.CompletedTask;
        }

        #endregion
    }
}
