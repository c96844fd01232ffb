/*
 * Extends the base repository for Document with queries scoped by document type, series, supplier,
 * customer, date or destination location. Several members overload base members with extra scope
 * arguments, so the base signatures stay callable alongside them.
 */
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;

namespace Shared.DB.Interfaces
{
	public interface IDocumentRepository : IBaseEntityRepository<Document>
	{
		/// <summary>
		/// Overloads GetAllAsync, putting a nullable series id ahead of the base parameters.
		/// </summary>
		Task<List<Document>> GetAllAsync(Guid? seriesId, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Count and page queries both take nullable type and series ids; pass the same values to
		/// each for a count that matches the pages.
		/// </summary>
		Task<int> GetCountOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, string? search = null);
		Task<List<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<Document?> FindByBarcodeAsync(string barcode, string[]? includes = null);
		Task<Document?> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null);
		Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null);
		Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null);

		/// <summary>
		/// Unlike most members here, the type and series ids are required, and the result is a
		/// plain int rather than nullable.
		/// </summary>
		Task<int> GetMaxNumberAsync(Guid typeId, Guid seriesId);
		Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId);
		/// <summary>
		/// All arguments are optional, and the same seriesId and destinationLocationId appear on
		/// GetUpdatedSinceAsync below.
		/// </summary>
		Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = null, bool includeDeleted = false);
		Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, Guid? destinationLocationId = null, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// First, last, next and previous take non-nullable type and series ids as leading
		/// arguments to the base navigation methods of the same names.
		/// </summary>
		Task<Document?> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		Task<Document?> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		Task<Document?> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
		Task<Document?> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
	}
}
