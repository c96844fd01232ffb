namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Initial stock (SI): products, lots and quantities entered into the destination location.
    /// </summary>
    public partial class DocumentSIDetailVM : DocumentDetailBaseVM
    {
        public DocumentSIDetailVM(Guid? documentId = null) : base("SI", documentId)
        {
        }
    }
}
