using System.Windows;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// Initial stock (SI): the stock found at a location when the program starts to be used, entered
/// as the internal movement screen enters its lines, with the destination alone in the header.
/// </summary>
public partial class DocumentSIDetailVM : DocumentMSDetailVM
{
    public Window? Window { get; set; }

    public DocumentSIDetailVM(Guid? documentId = null) : base(documentId, "SI") { }
}
