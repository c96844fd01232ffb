using Shared.Data.Entities;

namespace Shared.Client.Interfaces;

/// <summary>
/// Dialog that lists the open shippings and returns the one chosen.
/// </summary>
public interface ISearchOpenShippingsDialog
{
    Document? Result { get; }
    bool? ShowDialog();
}
