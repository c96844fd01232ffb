/*
 * Forwards document queries and writes to the server's "Document" service. Several members reuse
 * base names, such as GetAllAsync, GetUpdatedSinceAsync and GetFirstAsync, with extra type and
 * series arguments, so they reach the same server member name with a different argument count. Of
 * the members added here, only SaveDocumentAsync raises an entity event; SetDocumentStatusAsync
 * and SyncAsync raise none.
 */
using Shared.Client.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

/// <summary>
/// The server's documents: each member runs the same member of DBDocumentService on the server.
/// SaveDocumentAsync raises the created or updated event here, as the database service does.
/// </summary>
public class ApiDocumentService : ApiBaseEntityService<Document>, IDocumentService
{
    /// <summary>
    /// Passes no service name, so calls go to "Document".
    /// </summary>
    public ApiDocumentService(IApiClient apiClient, IEntityEventStore entityEventStore) : base(apiClient, entityEventStore)
    {
    }

    /// <summary>
    /// Called on a variable typed ApiDocumentService, GetAllAsync() with no arguments resolves to
    /// this overload with seriesId null, since C# prefers a method declared in the more derived
    /// class; through IBaseEntityService&lt;Document&gt; the inherited one runs instead.
    /// </summary>
    public Task<List<Document>> GetAllAsync(Guid? seriesId = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<Document>>(nameof(GetAllAsync), seriesId, includes, includeDeleted);

    /// <summary>
    /// Returns the server's document but raises no update event here.
    /// </summary>
    public Task<Document> SetDocumentStatusAsync(Guid documentId, string documentStatusCode) => CallAsync<Document>(nameof(SetDocumentStatusAsync), documentId, documentStatusCode);

    public async Task<Document> SaveDocumentAsync(Document document)
    {
        var result = await CallAsync<Document>(nameof(SaveDocumentAsync), document);
        // The document was serialized to the server, so its Id here is still the one sent: null
        // means it was new. For example, a document sent with no Id raises EntityCreatedEvent for
        // the returned document; any other raises EntityUpdatedEvent.
        if (document.Id == null)
            await _entityEventStore.Raise(new EntityCreatedEvent<Document>(result));
        else
            await _entityEventStore.Raise(new EntityUpdatedEvent<Document>(result));
        return result;
    }

    public Task<List<Document>> GetDocumentWithRelatedList(Guid id, string[]? includes = null) => CallAsync<List<Document>>(nameof(GetDocumentWithRelatedList), id, includes);

    public Task<int> GetNextNumber(Guid typeId, Guid seriesId) => CallAsync<int>(nameof(GetNextNumber), typeId, seriesId);

    /// <summary>
    /// Sends type, series, page number, page size, search and includes in that order, which the
    /// server member must share.
    /// </summary>
    public Task<PaginatedResult<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null) => CallAsync<PaginatedResult<Document>>(nameof(GetPaginatedOfTypeAndSeriesAsync), documentTypeId, seriesId, pageNumber, pageSize, search, includeProperties);

    public Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId) => CallAsync<DateTime?>(nameof(GetLastDateAsync), documentTypeId, seriesId);

    public Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = default, bool includeDeleted = false) => CallAsync<DateTime?>(nameof(GetLastUpdatedAtAsync), seriesId, destinationLocationId, includeDeleted);

    /// <summary>
    /// Unlike the inherited GetUpdatedSinceAsync, sends five arguments: the date, series,
    /// destination location, includes and the deleted flag.
    /// </summary>
    public Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, Guid? destinationLocationId = null, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<Document>>(nameof(GetUpdatedSinceAsync), dateTime, seriesId, destinationLocationId, includes, includeDeleted);

    public Task<Document?> FindByBarcodeAsync(string barcode, string[]? includes = null) => CallAsync<Document?>(nameof(FindByBarcodeAsync), barcode, includes);

    public Task<Document?> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null) => CallAsync<Document?>(nameof(FindByRelatedDocumentIdAsync), id, includes);

    public Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null) => CallAsync<List<Document>>(nameof(GetAllOfType), documentTypeId, includes);

    public Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null) => CallAsync<List<Document>>(nameof(GetAllOfTypeAndDate), documentTypeId, date, includes);

    public Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null) => CallAsync<List<Document>>(nameof(GetAllOfTypeDateAndDestinationLocation), documentTypeId, date, locationId, includes);

    public Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null) => CallAsync<List<Document>>(nameof(GetAllOfTypeSeriesAndSupplier), documentTypeId, seriesId, supplierId, includes);

    public Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null) => CallAsync<List<Document>>(nameof(GetAllOfTypeSeriesAndCustomer), documentTypeId, seriesId, customerId, includes);

    /// <summary>
    /// These four navigation calls take type and series ahead of the base ones' arguments, so the
    /// server receives four or five values instead of two or three.
    /// </summary>
    public Task<Document?> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null) => CallAsync<Document?>(nameof(GetFirstAsync), documentTypeId, seriesId, orderCriteria, includes);

    public Task<Document?> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null) => CallAsync<Document?>(nameof(GetLastAsync), documentTypeId, seriesId, orderCriteria, includes);

    public Task<Document?> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null) => CallAsync<Document?>(nameof(GetNextAsync), documentTypeId, seriesId, currentId, orderCriteria, includes);

    public Task<Document?> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null) => CallAsync<Document?>(nameof(GetPreviousAsync), documentTypeId, seriesId, currentId, orderCriteria, includes);

    /// <summary>
    /// Returns the server's document and raises no event.
    /// </summary>
    public Task<Document> SyncAsync(Document document) => CallAsync<Document>(nameof(SyncAsync), document);
}
