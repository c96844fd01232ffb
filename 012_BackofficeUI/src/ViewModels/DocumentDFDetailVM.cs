using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Return to a supplier (DF): stock leaves the origin location for the supplier; the DF index
    /// opens it (it opened the GR detail, which cannot load a DF).
    /// </summary>
    public partial class DocumentDFDetailVM : DocumentDetailBaseVM
    {
        private readonly ISupplierService _supplierService = ServiceLocator.GetRequiredService<ISupplierService>();

        public ObservableCollection<Supplier> Suppliers { get; } = new();

        public DocumentDFDetailVM(Guid? documentId = null) : base("DF", documentId)
        {
        }

        protected override string[] DocumentIncludes => [.. base.DocumentIncludes, nameof(Document.Supplier)];

        protected override async Task RefreshData()
        {
            await base.RefreshData();
            Suppliers.Clear();
            foreach (var supplier in await _supplierService.GetAllAsync())
            {
                Suppliers.Add(supplier);
            }
        }

        protected override async Task LoadDocumentAsync(Guid documentId)
        {
            await base.LoadDocumentAsync(documentId);
            DocumentModel.Supplier = Suppliers.FirstOrDefault(s => s.Id == DocumentModel.Supplier?.Id) ?? DocumentModel.Supplier;
        }
    }
}
