/*
 * Declares the document operations added on top of the base entity service: listing by series,
 * type, date, location, supplier or customer, numbering, status changes, paging, barcode and
 * related-document lookups, first/last/next/previous navigation and a sync call. Almost every read
 * takes an optional includes array naming the related data to load with each document. Several
 * reads also take an includeDeleted flag, so each caller chooses whether rows marked deleted come
 * back.
 */
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBDocumentService; the base service members plus its own.
	/// </summary>
	public interface IDocumentService : IBaseEntityService<Document>
	{
		Task<List<Document>> GetAllAsync(Guid? seriesId = null, string[]? includes = null, bool includeDeleted = false);
		Task<Document> SetDocumentStatusAsync(Guid documentId, string documentStatusCode);
		Task<Document> SaveDocumentAsync(Document document);
		Task<List<Document>> GetDocumentWithRelatedList(Guid id, string[]? includes = null);
		/// <summary>
		/// Returns an int for a document type and series pair. DocumentValidator requires both of
		/// these, as navigations with ids, before a document is numbered.
		/// </summary>
		Task<int> GetNextNumber(Guid typeId, Guid seriesId);
		Task<PaginatedResult<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null);
		Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId);
		/// <summary>
		/// Takes the same seriesId, destinationLocationId and includeDeleted parameters as
		/// GetUpdatedSinceAsync below, so a caller can get the latest change time and then fetch
		/// rows since a time with one set of filter values.
		/// </summary>
		Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = default, bool includeDeleted = false);
		Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, Guid? destinationLocationId = null, string[]? includes = null, bool includeDeleted = false);
		Task<Document?> FindByBarcodeAsync(string barcode, string[]? includes = null);
		Task<Document?> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null);
		Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null);
		Task<Document?> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		Task<Document?> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current document's id besides type and series; the optional order criteria
		/// give the sort that next and previous step through.
		/// </summary>
		Task<Document?> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		Task<Document?> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		Task<Document> SyncAsync(Document document);
	}
}
