/*
 * Builds and saves a shipping document (type code "EX") for a customer from the lines of that
 * customer's orders, in a WPF view model. The constructor starts LoadDataAsync without waiting for
 * it; that call loads the "finished" status, the document type, and the terminal's series and
 * building, and only then fills the origin-location and customer lists. The user picks a customer,
 * pulls order lines in through AddSalesOrder, and edits or deletes them in Lines. Save validates
 * and writes a new Document from Lines. LoadDocument, reached through OpenShipping, fills the same
 * fields from a stored document. Commands that read _terminalSeries, _documentType or
 * _closedDocumentStatus need LoadDataAsync to have finished first.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CloneExtensions;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Wpf.Dialogs;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Shared.DI.Infrastructure;
using Shared.Data.Enums;
using Shared.Client.Models;
using Shared.Client.ViewModels;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class ShippingViewModel : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly IDocumentStatusService _documentStatusService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly ILocationService _locationService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IProductService _productService;
        private readonly ISeriesService _seriesService;
        private readonly ICustomerService _customerService;
        private readonly ITerminalService _terminalService;
        private readonly IUOMService _uomService;
        private readonly IEntityEventStore _entityEventStore;
        /// <summary>
        /// Supplies the TerminalId that RefreshTerminal resolves into the terminal, its series and
        /// its building.
        /// </summary>
        private readonly SessionManager _sessionManager;

        private List<DocumentStatus> _documentStatuses;
        /// <summary>
        /// Set from the status with code "finished"; Save stamps this status on every document it
        /// writes.
        /// </summary>
        private DocumentStatus _closedDocumentStatus;
        private DocumentType _documentType;
        private Terminal _terminal;
        /// <summary>
        /// The terminal's own location, or that location's parent when it has one; its Id limits
        /// which origin locations are offered.
        /// </summary>
        private Location _terminalBuilding;
        private Series _terminalSeries;

        /// <summary>
        /// Validate rejects a date earlier than the last document of the same type and series.
        /// </summary>
        [ObservableProperty] private DateTime date = DateTime.Today;

        /// <summary>
        /// A change of customer re-runs CanAddSalesOrder, so the add-order command is enabled only
        /// while a customer is selected.
        /// </summary>
        [NotifyCanExecuteChangedFor(nameof(AddSalesOrderCommand))]
        [ObservableProperty] private Customer? selectedCustomer;
        [ObservableProperty] private ObservableCollection<Customer> customers = [];

        [ObservableProperty] public ObservableCollection<Location> originLocations = [];
        [ObservableProperty] public Location? selectedOriginLocation;

        /// <summary>
        /// Holds both order lines and the "Referente ao documento" header lines that have no
        /// product; Save skips the header lines.
        /// </summary>
        [ObservableProperty] public ObservableCollection<DocumentLineModel> lines = [];
        [ObservableProperty] private DocumentLineModel? selectedLine;

        /// <summary>
        /// Set only by LoadDocument; while it is null, DocumentDescription shows the new-shipping
        /// text.
        /// </summary>
        [NotifyPropertyChangedFor(nameof(DocumentDescription))]
        [ObservableProperty] private Document? document;
        public String DocumentDescription => Document == null ? "A criar nova Expedição" : "Expedição " + Document.Barcode;

        /// <summary>
        /// Dot-joined navigation paths, such as "DocumentLines.Product.ProductType", passed to
        /// FindByIdAsync so a loaded document arrives with its customer, origin, lines, products,
        /// UOMs and allocations already filled.
        /// </summary>
        private string[] documentIncludes =
        [
            nameof(Document.Customer),
            nameof(Document.OriginLocation),
            nameof(Document.DocumentLines),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product)+ "." + nameof(Product.ProductType),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.UOM),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.DestinationHandlingUnit),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Lot),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.OriginHandlingUnit),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.OriginLocation),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Product),
            nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.UOM)
        ];

        /// <summary>
        /// The distinct origin documents referenced by a loaded document's lines; LoadDocument
        /// replaces its contents.
        /// </summary>
        private ObservableCollection<Document> SourceDocuments = [];

        [ObservableProperty] private String sourceDocumentString = String.Empty;


        public ShippingViewModel(IDocumentService documentService,
                                 IDocumentStatusService documentStatusService,
                                 IDocumentTypeService documentTypeService,
                                 ILocationService locationService,
                                 IMessageDialogManager messageDialogManager,
                                 IProductService productService,
                                 ISeriesService seriesService,
                                 ICustomerService supplierService,
                                 ITerminalService terminalService,
                                 IUOMService uomService,
                                 IEntityEventStore entityEventStore,
                                 SessionManager sessionManager)
        {
            _documentService = documentService;
            _documentStatusService = documentStatusService;
            _documentTypeService = documentTypeService;
            _locationService = locationService;
            _messageDialogManager = messageDialogManager;
            _productService = productService;
            _seriesService = seriesService;
            _customerService = supplierService;
            _terminalService = terminalService;
            _uomService = uomService;
            _entityEventStore = entityEventStore;
            _sessionManager = sessionManager;

            // Not awaited: LoadDataAsync catches and shows its own errors, and until it completes
            // the terminal, series and type fields are still null.
            _ = LoadDataAsync();
        }

        /// <summary>
        /// The status and type lookups come first, and RefreshTerminal must finish before
        /// RefreshData because RefreshOriginLocations reads _terminalBuilding.Id.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // Estados do documento
                _documentStatuses = await _documentStatusService.GetAllAsync();

                // First throws if no status has code "finished" or no document type has code "EX"
                // (Expedição). The catch then reports it, and the view model stays without these values.
                _closedDocumentStatus = _documentStatuses.First(ds => ds.Code == "finished");

                // Tipo de documento
                var documentTypes = await _documentTypeService.GetAllAsync();
                _documentType = documentTypes.First(d => d.Code == "EX");

                await RefreshTerminal();
                await RefreshData();
            }
            catch (Exception ex)
            {
                // Any failure along the chain ends here, and the fields that were not reached yet
                // stay unset.
                _messageDialogManager.Show(ex.Message, "Erro - ShippingViewModel.LoadDataAsync", MessageDialogButton.OK, MessageDialogIcon.Information);
            }
        }

        /// <summary>
        /// Throws to the caller, with no dialog, when the document is missing or has no lines;
        /// otherwise it replaces the form's fields, lines and source documents.
        /// </summary>
        public async Task LoadDocument(Guid documentId)
        {
            var document = await _documentService.FindByIdAsync(documentId, documentIncludes);

            if (document == null)
            {
                throw new Exception("Documento não encontrado");
            }

            if (document.DocumentLines == null || document.DocumentLines.Count == 0)
            {
                throw new Exception("Documento sem linhas");
            }

            Document = document;
            Date = document.Date;
            // First throws if the document's customer is not in Customers, while the origin
            // location below falls back to null when it is not found.
            SelectedCustomer = Customers.First(c => c.Id == document.Customer!.Id);
            SelectedOriginLocation = OriginLocations.FirstOrDefault(l => l.Id == document.OriginLocation!.Id);

            // The lines are rebuilt in the stored order, one DocumentLineModel per DocumentLine.
            Lines.Clear();
            foreach (var line in document.DocumentLines)
            {
                Lines.Add(new DocumentLineModel(line));
            }

            // One Id per referenced order: three lines that come from two orders give two Ids,
            // fetched in a single call.
            var boDocumentsId = document.DocumentLines.Where(dl => dl.OriginDocumentId != null).Select(dl => dl.OriginDocumentId!.Value).Distinct();
            var boDocuments = await _documentService.GetByIdsAsync(boDocumentsId);

            SourceDocuments.Clear();
            foreach (var boDocument in boDocuments)
            {
                SourceDocuments.Add(boDocument);
            }
        }

        protected async Task RefreshTerminal()
        {
            // Each lookup is forced non-null, so a missing terminal, series or location shows up
            // as an exception that LoadDataAsync reports.
            var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
            _terminal = terminal!;
            var serie = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);
            _terminalSeries = serie!;
            var location = await _locationService.FindByIdAsync(_terminal.LocationId!.Value);
            _terminalBuilding = location!;
            // Climbs only one level: a location whose parent also has a parent resolves to that
            // parent, not to the top of the tree.
            if (_terminalBuilding.ParentId.HasValue)
            {
                var parentLocation = await _locationService.FindByIdAsync(_terminalBuilding.ParentId!.Value);
                _terminalBuilding = parentLocation!;
            }
        }

        protected async Task RefreshData()
        {
            // Both refreshes start at once and this waits for both; an exception from either one
            // surfaces here.
            await Task.WhenAll(RefreshOriginLocations(), RefreshCustomers());
        }

        protected async Task RefreshOriginLocations()
        {
            List<Location> originLocations = [];
            originLocations = await _locationService.GetAllAsync(
                                            new LocationFilter
                                            {
                                                HasStock = true,
                                                ParentId = _terminalBuilding.Id!.Value
                                            });

            // Lets the collection update, which may have to run on the UI thread, hand its
            // completion or exception back to this awaiting method.
            var tcs = new TaskCompletionSource<bool>();
            var action = new Action(() =>
            {
                try
                {
                    // The selection is remembered by Id because the fetched locations are new
                    // instances, not the ones in the list now.
                    Guid? selectedPavilionId = default;
                    if (SelectedOriginLocation != null)
                    {
                        selectedPavilionId = SelectedOriginLocation.Id;
                    }
                    OriginLocations.Clear();
                    foreach (var originLocation in originLocations)
                    {
                        OriginLocations.Add(originLocation);
                    }
                    // Cleared, then restored by Id; if the earlier location is gone, the first one
                    // is chosen, and an empty list leaves no selection.
                    SelectedOriginLocation = null;

                    if (selectedPavilionId != null)
                    {
                        SelectedOriginLocation = OriginLocations.FirstOrDefault(p => p.Id == selectedPavilionId);
                    }

                    if (SelectedOriginLocation == null && OriginLocations.Count() > 0)
                    {
                        SelectedOriginLocation = OriginLocations.FirstOrDefault();
                    }

                    tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            // Runs inline when already on the UI thread; otherwise Dispatcher.Invoke blocks until
            // the action has run, so tcs is complete by the await.
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.Invoke(action);
            }
            await tcs.Task;
        }

        /// <summary>
        /// Keeps the selected customer by Id across the reload; if that customer is no longer
        /// returned, the selection becomes null.
        /// </summary>
        protected async Task RefreshCustomers()
        {
            var customers = await _customerService.GetAllAsync();

            var selectedCustomerId = SelectedCustomer?.Id;

            Customers.Clear();
            foreach (var customer in customers)
            {
                Customers.Add(customer);
            }

            SelectedCustomer = null;
            if (selectedCustomerId != null)
            {
                // The match comes from the fetched list, whose items are the same instances just
                // added to Customers.
                SelectedCustomer = customers.FirstOrDefault(p => p.Id == selectedCustomerId);
            }
        }



        [RelayCommand]
        protected async Task OpenShipping()
        {
            // The search is scoped to the terminal's series and, when one is chosen, the current
            // customer.
            SearchOpenShippingsDialogViewModel vm = new SearchOpenShippingsDialogViewModel(_terminalSeries.Id, SelectedCustomer?.Id);
            var dialog = ServiceLocator
                                        .GetRequiredService<Func<SearchOpenShippingsDialogViewModel, ISearchOpenShippingsDialog>>()
                                        .Invoke(vm);

            // Only a confirmed dialog with a result loads anything, and the pick is loaded by Id
            // with the full include list.
            if (dialog.ShowDialog() == true && dialog.Result != null)
            {
                var documentId = dialog.Result.Id!.Value;
                await LoadDocument(documentId);
            }
        }

        /// <summary>
        /// Adds one header line per order, then that order's lines right after the last line
        /// already taken from the same order. Example: an empty list and an order O with two lines
        /// gives the header at index 0 and the lines at 1 and 2. Picking O again after it gained a
        /// third line finds the header, sets the insert point to 3, and adds only the line not yet
        /// present.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAddSalesOrder))]
        protected void AddSalesOrder()
        {
            // Repeats the CanExecute rule, so a direct call with no customer does nothing.
            if (SelectedCustomer == null)
            {
                return;
            }

            DocumentECSearchDialogViewModel vm = new DocumentECSearchDialogViewModel(_terminalSeries.Id!.Value,
                                                                                     SelectedCustomer.Id!.Value,
                                                                                     new Dictionary<Guid, List<Guid>>());
            var dialog = ServiceLocator
                                        .GetRequiredService<Func<DocumentECSearchDialogViewModel, IDocumentECSearchDialog>>()
                                        .Invoke(vm);

            if (dialog.ShowDialog() != true || dialog.Result == null)
            {
                return;
            }

            Document document = dialog.Result;

            // Only an ItemLine that points at the order counts as its header.
            var boLine = Lines.FirstOrDefault(l => l.OriginDocumentId == document.Id && l.DocumentLineType == DocumentLineType.ItemLine);
            int boLineIndex = Lines.Count;
            if (boLine == null)
            {
                Lines.Add(new DocumentLineModel
                {
                    DocumentLineType = DocumentLineType.ItemLine,
                    Description = "Referente ao documento " + document.Barcode,
                    OriginDocumentId = document.Id
                });
                boLineIndex = Lines.Count;
            }
            else
            {
                var lastBOLineInDoc = Lines.LastOrDefault(l => l.OriginDocumentId == document.Id);

                if (lastBOLineInDoc != null)
                {
                    boLineIndex = Lines.IndexOf(lastBOLineInDoc) + 1;
                }
            }

            foreach (var documentLine in document.DocumentLines)
            {
                // A line already present is found by the order line Id, so choosing the same order
                // twice never duplicates a line.
                var existingLine = Lines.FirstOrDefault(l => l.OriginDocumentLineId == documentLine.Id);
                if (existingLine == null)
                {
                    // Turns the order line into a shipping line in place: the ordered quantity
                    // takes the order's quantity, the shipped quantity starts at zero, and the
                    // origin document, line number and Id record the link. The Id is cleared so
                    // the line is not taken as an existing one.
                    documentLine.OrderedQuantity = documentLine.Quantity;
                    documentLine.Quantity = 0;
                    documentLine.OriginDocumentId = document.Id;
                    documentLine.OriginDocumentLineNumber = documentLine.LineNumber;
                    documentLine.LineNumber = 0;
                    documentLine.OriginDocumentLineId = documentLine.Id;
                    documentLine.Id = null;

                    Lines.Insert(boLineIndex, new DocumentLineModel(documentLine));
                    // Moves the insert point forward so the order's lines keep their order.
                    boLineIndex++;
                }
            }

            // Selects the last line of the whole list, which need not be one just inserted.
            SelectedLine = Lines.LastOrDefault();
        }

        private bool CanAddSalesOrder()
        {
            if (SelectedCustomer == null)
            {
                return false;
            }

            return true;
        }


        [RelayCommand]
        public async Task AddLine()
        {
            // A null argument opens the detail dialog for a new line, which is appended at the
            // end.
            var dialog = new SupplierReceiptDetailDialog(null);
            if (dialog.ShowDialog() == true && dialog.Result != null)
            {
                Lines.Add(new DocumentLineModel(dialog.Result));
            }
            // Awaits a finished task only so the method can be async.
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task EditLine()
        {
            if (SelectedLine == null)
            {
                return;
            }

            // The dialog edits a clone, so cancelling leaves the selected line untouched.
            var dialog = new SupplierReceiptDetailDialog(SelectedLine.GetDocumentLine().GetClone());
            if (dialog.ShowDialog() == true && dialog.Result != null)
            {
                var index = Lines.IndexOf(SelectedLine);
                // If the selected line has left the list while the dialog was open, nothing is
                // replaced.
                if (index < 0)
                {
                    return;
                }
                var lineModel = new DocumentLineModel(dialog.Result);
                // The old model is removed and a new one built from the dialog result goes in at
                // the same index, so the line keeps its place.
                Lines.RemoveAt(index);
                Lines.Insert(index, lineModel);
            }
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task DeleteLine()
        {
            if (SelectedLine == null)
            {
                return;
            }
            // Anything but a Yes answer leaves the line in place.
            if (_messageDialogManager.Show("Tem a certeza que quer apagar esta linha?", "Confirmação",
                  MessageDialogButton.YesNo, MessageDialogIcon.Question) != MessageDialogResult.Yes)
            {
                return;
            }

            Lines.Remove(SelectedLine);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Checks the customer, then the lines, then the date, and stops at the first failure with
        /// its own error dialog.
        /// </summary>
        private async Task<bool> Validate()
        {
            if (SelectedCustomer == null)
            {
                _messageDialogManager.Show("Cliente inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (Lines.Count == 0)
            {
                _messageDialogManager.Show("Sem linhas", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            var lastDoc = await _documentService.GetLastDateAsync(_documentType.Id, _terminalSeries.Id);

            if (lastDoc != null)
            {
                // Only calendar days are compared: with the last document on the 10th at 15:00, a
                // date of the 10th passes and the 9th fails. With no earlier document the check is
                // skipped.
                if (Date.Date < lastDoc.Value.Date)
                {
                    _messageDialogManager.Show("Data inferior à data do último documento", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                    return false;
                }
            }

            return true;
        }

        [RelayCommand]
        public async Task Save()
        {
            if (!await Validate())
            {
                return;
            }

            // Always a new Document with no Id, built from the form's current date, customer and
            // origin, and saved straight to the finished status.
            Document document = new Document
            {
                DocumentTypeId = _documentType.Id,
                DocumentType = _documentType,
                DocumentStatusId = _closedDocumentStatus.Id,
                SeriesId = _terminalSeries.Id,
                Series = _terminalSeries,
                Date = Date,
                CustomerId = SelectedCustomer?.Id,
                OriginLocationId = SelectedOriginLocation?.Id
            };


            document.DocumentLines = [];
            // Lines are numbered from 1 in their on-screen order. The "Referente ao documento"
            // header lines carry no product and are not saved; each order line keeps its link to
            // the order line it ships.
            int i = 1;
            // Lines with a product must also carry a UOM, or the forced access below throws.
            // Example: header, A, B, header, C are saved as A=1, B=2, C=3.
            foreach (var line in Lines.Where(l => l.Product != null))
            {
                DocumentLine docLine = new DocumentLine
                {
                    LineNumber = i,
                    ProductId = line.Product!.Id,
                    UOMId = line.UOM!.Id,
                    Quantity = line.Quantity,
                    OrderedQuantity = line.OrderedQuantity,
                    OriginDocumentId = line.OriginDocumentId,
                    OriginDocumentLineNumber = line.OriginDocumentLineNumber,
                    OriginDocumentLineId = line.OriginDocumentLineId
                };
                document.DocumentLines.Add(docLine);
                i++;
            }

            // The returned document is kept only in this local, and the form's Document, Lines and
            // other fields are left as they were.
            document = await _documentService.SaveDocumentAsync(document);

            _messageDialogManager.Show("Sucesso", "Documento criado", MessageDialogButton.OK, MessageDialogIcon.Information);
        }
    }
}
