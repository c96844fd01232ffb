namespace Shared.Client.Interfaces;

/// <summary>
/// Dialog that reprints a document chosen in a ReprintDocumentViewModel.
/// </summary>
public interface IReprintDocumentDialog
{
    bool? ShowDialog();
}
