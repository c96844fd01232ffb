using Shared.Data.Entities;

namespace Shared.Client.Interfaces;

/// <summary>
/// Dialog that lists a customer's open sales orders (EC) and returns the one chosen.
/// </summary>
public interface IDocumentECSearchDialog
{
    Document? Result { get; }
    bool? ShowDialog();
}
