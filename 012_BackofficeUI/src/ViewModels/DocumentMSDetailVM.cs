namespace Backoffice.UI.ViewModels
{
    /// <summary>
    /// Internal movement (MS): stock moves from the origin location to the destination; each line's
    /// allocations are picked from the origin's stock in the line detail.
    /// </summary>
    public partial class DocumentMSDetailVM : DocumentDetailBaseVM
    {
        public DocumentMSDetailVM(Guid? documentId = null) : base("MS", documentId)
        {
        }
    }
}
