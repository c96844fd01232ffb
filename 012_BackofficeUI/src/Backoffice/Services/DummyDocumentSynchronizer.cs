/*
 * Implements document synchronization that reports success for every document ID without doing any
 * work.
 */
using Shared.Client.Interfaces;
namespace Backoffice.Services;
public class DummyDocumentSynchronizer : IDocumentSynchronizer
{
    public async Task<bool> TrySyncDocument(Guid documentId)
    {
        return await Task.FromResult(true);
    }
}
