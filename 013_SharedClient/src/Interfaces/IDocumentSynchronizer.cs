namespace Shared.Client.Interfaces;

/// <summary>
/// Sends a document saved on a terminal to the server; false when it could not be sent.
/// </summary>
public interface IDocumentSynchronizer
{
    Task<bool> TrySyncDocument(Guid documentId);
}
