/*
 * Keeps an EX document's customer alongside the shared document editing of DocumentDetailBaseVM,
 * and lets the user pull lines from that customer's orders. RefreshData fills Customers after the
 * base refresh. LoadDocumentAsync then matches the stored CustomerId against that list, and
 * BeforeSave writes the chosen customer's Id back. AttachDocument needs both a series and a
 * customer. It gives the search window a map of the order lines already on this document, then
 * appends copies of the picked lines, read again from the service with their product and unit.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Backoffice.UI.Views;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Shipping (EX): stock leaves the origin location for a customer; lines can be taken from the
    /// customer's orders (EC) through DocumentECSearchWindow, as the RM takes them from RF.
    /// </summary>
    public partial class DocumentEXDetailVM : DocumentDetailBaseVM
    {
        private readonly ICustomerService _customerService = ServiceLocator.GetRequiredService<ICustomerService>();

        public ObservableCollection<Customer> Customers { get; } = new();

        /// <summary>
        /// Any change of customer re-evaluates AttachDocumentCommand, so the attach command is
        /// enabled only while a customer is chosen.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AttachDocumentCommand))]
        private Customer? customer;

        public DocumentEXDetailVM(Guid? documentId = null) : base("EX", documentId)
        {
        }

        protected override async Task RefreshData()
        {
            await base.RefreshData();
            // The list is cleared before it is refilled, so repeated refreshes do not duplicate
            // customers.
            Customers.Clear();
            foreach (var c in await _customerService.GetAllAsync())
            {
                Customers.Add(c);
            }
        }

        protected override void PrepareNewDocument()
        {
            base.PrepareNewDocument();
            Customer = null;
        }

        protected override async Task LoadDocumentAsync(Guid documentId)
        {
            await base.LoadDocumentAsync(documentId);
            // The match is by Id inside Customers. If the list lacks that customer, or CustomerId
            // is null, Customer ends up null.
            Customer = Customers.FirstOrDefault(c => c.Id == DocumentModel.GetDocument().CustomerId);
        }

        protected override void BeforeSave(Document document)
        {
            document.CustomerId = Customer?.Id;
        }

        private bool CanAttachDocument() => Customer != null;

        /// <summary>
        /// Adds the lines chosen from one of the customer's orders, after a text line naming that
        /// order; lines already taken are passed to the search so they are not offered again.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanAttachDocument))]
        public async Task AttachDocument()
        {
            // CanAttachDocument does not check Series, so a document without a series returns here
            // without opening the search.
            if (DocumentModel.Series == null || Customer == null) return;

            // Maps each origin order Id to the ids of its lines already attached. The text lines
            // added below have an OriginDocumentId but no OriginDocumentLineId, so they never
            // enter the map. Example: lines a1 and a2 from order A and line b1 from order B give
            // {A: [a1, a2], B: [b1]}.
            var taken = DocumentModel.DocumentLines
                .Where(dl => dl.OriginDocumentId != null && dl.OriginDocumentLineId != null)
                .GroupBy(dl => dl.OriginDocumentId!.Value)
                .ToDictionary(g => g.Key, g => g.Select(dl => dl.OriginDocumentLineId!.Value).ToList());

            var window = new DocumentECSearchWindow(DocumentModel.Series.Id!.Value, Customer.Id!.Value, taken) { Owner = Window };
            // A cancelled dialog, or a result with no lines, adds nothing, not even the text line.
            if (window.ShowDialog() != true || window.Result?.DocumentLines == null) return;

            var lineIds = window.Result.DocumentLines.Select(dl => dl.Id).ToList();
            // Only the chosen line ids are taken from the dialog's result; the lines themselves
            // come from this read, which includes each line's product and unit.
            var document = await _documentService.FindByIdAsync(window.Result.Id!.Value, ["DocumentLines.Product", "DocumentLines.UOM"]);
            if (document?.DocumentLines == null) return;

            // The text line is added before the filter below, so it appears even when every chosen
            // line is already on the document.
            DocumentModel.DocumentLines.Add(new DocumentLineModel
            {
                DocumentLineType = DocumentLineType.Information,
                Description = "Referente ao documento " + document.Barcode,
                OriginDocumentId = document.Id
            });
            // Skips lines not chosen in the dialog and any line whose Id already appears here as
            // an OriginDocumentLineId, so attaching the same order twice does not copy a line
            // twice.
            foreach (var documentLine in document.DocumentLines.Where(dl => lineIds.Contains(dl.Id) && !DocumentModel.DocumentLines.Any(l => l.OriginDocumentLineId == dl.Id)))
            {
                // An order line of 12 becomes OrderedQuantity 12 with Quantity 0, which leaves the
                // quantity to ship to be entered.
                documentLine.OrderedQuantity = documentLine.Quantity;
                documentLine.Quantity = 0;
                documentLine.OriginDocumentId = document.Id;
                // The line number and Id are copied into the Origin fields before they are
                // cleared; in the reverse order both would be lost.
                documentLine.OriginDocumentLineNumber = documentLine.LineNumber;
                documentLine.LineNumber = 0;
                documentLine.OriginDocumentLineId = documentLine.Id;
                documentLine.Id = null;
                documentLine.DocumentId = null;
                DocumentModel.DocumentLines.Add(new DocumentLineModel(documentLine));
            }
            // When no order line passed the filter, the line selected is the text line.
            SelectedLine = DocumentModel.DocumentLines.LastOrDefault();
        }
    }
}
