/*
 * Exposes document syncing through IDocumentSynchronizer by passing each document id straight to
 * the injected DBSyncManager and returning its result unchanged.
 */
using BarnEntry.Managers;
using Shared.Client.Interfaces;

namespace BarnEntry.Services;

public class DocumentSynchronizer : IDocumentSynchronizer
{
    private readonly DBSyncManager _dbSyncManager;

    public DocumentSynchronizer(DBSyncManager dbSyncManager)
    {
        _dbSyncManager = dbSyncManager;
    }

    public async Task<bool> TrySyncDocument(Guid documentId)
    {
        return await _dbSyncManager.TrySyncDocument(documentId);
    }
}
