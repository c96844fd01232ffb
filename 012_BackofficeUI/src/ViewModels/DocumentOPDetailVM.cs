/*
 * Adds the production header (product, quantity and planned date) and a separate byproduct list to
 * the shared document editing of DocumentDetailBaseVM. On load, lines typed ProductionProduct move
 * out of DocumentModel.DocumentLines into Byproducts, so the component grid holds only components.
 * On save, BeforeSave stamps the header onto the document, marks component lines Issued and
 * appends the byproducts back as ProductionProduct lines. The header product is read from the
 * loaded document's Product navigation, which DocumentIncludes requests.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Backoffice.UI.Views;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Enums;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Production order (OP): the product to make, its quantity and planned date in the header;
    /// the components issued in the lines, and the byproducts it yields in a second list. Both
    /// lists are saved as the document's lines (Issued and ProductionProduct).
    /// </summary>
    public partial class DocumentOPDetailVM : DocumentDetailBaseVM
    {
        [ObservableProperty]
        private Product? product;

        [ObservableProperty]
        private double productionQuantity;

        [ObservableProperty]
        private DateTime? plannedProductionDate;

        public ObservableCollection<DocumentLineModel> Byproducts { get; } = new();

        [ObservableProperty]
        private DocumentLineModel? selectedByproduct;

        public DocumentOPDetailVM(Guid? documentId = null) : base("OP", documentId)
        {
        }

        /// <summary>
        /// Appends Product to the base includes so the load requests the navigation that
        /// LoadDocumentAsync reads.
        /// </summary>
        protected override string[] DocumentIncludes => [.. base.DocumentIncludes, nameof(Document.Product)];

        protected override void PrepareNewDocument()
        {
            base.PrepareNewDocument();
            // The previous document's byproducts are cleared here, since Byproducts lives outside
            // DocumentModel and the base reset does not reach it.
            Byproducts.Clear();
            Product = null;
            ProductionQuantity = 0;
            // A new order plans for today; a loaded one takes the stored date, which may be null.
            PlannedProductionDate = DateTime.Today;
        }

        protected override async Task LoadDocumentAsync(Guid documentId)
        {
            await base.LoadDocumentAsync(documentId);
            var document = DocumentModel.GetDocument();
            Product = document.Product;
            // A stored null quantity shows as 0.
            ProductionQuantity = document.ProductionQuantity ?? 0;
            PlannedProductionDate = document.PlannedProductionDate;

            Byproducts.Clear();
            // ToList takes a snapshot first, because removing items from DocumentLines while
            // enumerating it would throw.
            foreach (var line in DocumentModel.DocumentLines.Where(l => l.DocumentLineType == DocumentLineType.ProductionProduct).ToList())
            {
                DocumentModel.DocumentLines.Remove(line);
                Byproducts.Add(line);
            }
        }

        protected override void BeforeSave(Document document)
        {
            document.ProductId = Product?.Id;
            document.ProductionQuantity = ProductionQuantity;
            document.PlannedProductionDate = PlannedProductionDate;
            // Lines without a product keep their type; DocumentLines is assumed non-null here.
            foreach (var line in document.DocumentLines!)
            {
                if (line.Product != null) line.DocumentLineType = DocumentLineType.Issued;
            }
            // Byproduct lines without a product are left out of the save. The others are added to
            // the document passed in, while Byproducts keeps its lines.
            foreach (var byproduct in Byproducts.Where(b => b.Product != null))
            {
                byproduct.DocumentLineType = DocumentLineType.ProductionProduct;
                document.DocumentLines!.Add(byproduct.GetDocumentLine());
            }
        }

        /// <summary>The header product, from the product search.</summary>
        [RelayCommand]
        private void SearchProduct()
        {
            var window = new ProductSearchWindow();
            // Cancelling the search leaves the current product unchanged.
            if (window.ShowDialog() == true && window.Result != null)
            {
                Product = window.Result;
            }
        }

        [RelayCommand]
        private void AddByproduct()
        {
            // The new empty line is selected before it is added, so the byproduct grid's editing
            // targets it.
            SelectedByproduct = new DocumentLineModel();
            Byproducts.Add(SelectedByproduct);
        }

        /// <summary>The selected byproduct line's product, as OnReferenceLostFocus does for the component lines.</summary>
        public Task<bool> OnByproductReferenceLostFocus() => OnReferenceLostFocus(SelectedByproduct);
    }
}
