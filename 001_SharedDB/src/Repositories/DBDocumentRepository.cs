/*
 * Runs read queries for Document rows over Entity Framework Core, each starting from the base
 * repository's _dbSet, with row-returning queries run without change tracking so results are
 * detached snapshots. Most methods follow one pattern: start a query, narrow it by Guid filters
 * where a null argument means no filter, add navigation properties by string include path,
 * optionally lift the context's global query filters, then materialize. The count and paginated
 * methods apply the same filters, so a page total from one matches the pages of the other. Other
 * methods locate documents within a type and series by Number, find the latest date or number, and
 * fetch rows changed since a timestamp.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBDocumentRepository : DBBaseEntityRepository<Document>, IDocumentRepository
    {
        /// <summary>
        /// Set to an empty array in the constructor, so no Document field is registered as
        /// searchable.
        /// </summary>
        protected override Expression<Func<Document, object>>[] SearchFields { get; init; }
        public DBDocumentRepository(AppDbContext dbContext) : base(dbContext) 
        {
            SearchFields = Array.Empty<Expression<Func<Document, object>>>();
            // Sort key for paging: document type code, then series code, then number, all
            // ascending, so Number only decides the order between rows whose type and series codes
            // tie.
            DefaultOrder =
            [
                new OrderCriterion<Document>(d => d.DocumentTypeCode, SortDirection.Ascending),
                new OrderCriterion<Document>(d => d.SeriesCode, SortDirection.Ascending),
                new OrderCriterion<Document>(d => d.Number, SortDirection.Ascending)
            ];
        }

        /// <summary>
        /// Returns every document, or one series when seriesId is given; includes are string
        /// navigation paths passed to Include, and includeDeleted turns off the global query
        /// filters for this query.
        /// </summary>
        public Task<List<Document>> GetAllAsync(Guid? seriesId, string[]? includes = null, bool includeDeleted = false)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            // A null seriesId adds no condition, so the call returns rows of all series.
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if(includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            if (includeDeleted)
                query = query.IgnoreQueryFilters();
            return query.ToListAsync();
        }

        /// <summary>
        /// Counts with the same type, series and search filters as
        /// GetPaginatedOfTypeAndSeriesAsync, so the total matches the pages that method returns;
        /// null Guids and a blank search each drop their filter.
        /// </summary>
        public async Task<int> GetCountOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, string? search = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (documentTypeId.HasValue)
                query = query.Where(d => d.DocumentTypeId == documentTypeId);
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);
            // A null, empty or whitespace-only search skips ApplySearch entirely rather than
            // searching for blank text.
            if (!string.IsNullOrWhiteSpace(search))
                query = ApplySearch(query, search);

            return await query.CountAsync();
        }

        /// <summary>
        /// Returns one page of the filtered documents sorted by DefaultOrder; pageNumber is counted
        /// from 1.
        /// </summary>
        public Task<List<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (documentTypeId.HasValue)
                query = query.Where(d => d.DocumentTypeId == documentTypeId);
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);
            if (!string.IsNullOrWhiteSpace(search))
                query = ApplySearch(query, search);

            // A null includes array is replaced by an empty one, so the loop runs zero times.
            foreach (var include in includes ?? [])
                query = query.Include(include);

            // Ordering is applied before Skip and Take so every page is a slice of the same sorted
            // sequence; without it the database may order rows differently from one page request
            // to the next.
            query = ApplyOrderCriteria(query, DefaultOrder);

            // With pageNumber 3 and pageSize 20 the query skips (3 - 1) * 20 = 40 rows and takes
            // 20, giving rows 41 to 60.
            return query
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .ToListAsync();
        }

        /// <summary>
        /// Matches the barcode by exact equality and returns the first match, or null when none
        /// exists; no ordering is applied before taking it.
        /// </summary>
        public Task<Document?> FindByBarcodeAsync(string barcode, string[]? includes = null)
        {
            var query = _dbSet.AsNoTracking() as IQueryable<Document>;
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            return query
                .Where(d => d.Barcode == barcode)
                .FirstOrDefaultAsync();
        }


        /// <summary>
        /// Finds a document whose RelatedDocumentId equals id, that is one pointing at the given
        /// document, or null if none does.
        /// </summary>
        public Task<Document?> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null)
        {
            var query = (_dbSet.AsNoTracking() as IQueryable<Document>);
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            return query
                .Where(d => d.RelatedDocumentId == id)
                .FirstOrDefaultAsync();
        }


        /// <summary>
        /// All documents of one type with no series filter; global query filters stay in effect.
        /// </summary>
        public Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null)
        {
            var query =  _dbSet.AsQueryable().AsNoTracking();
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            return query
                .Where(d => d.DocumentTypeId == documentTypeId)
                .ToListAsync();
        }

        public Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            // Comparing the Date parts ignores the time of day, so a document stamped 14:30
            // matches a date argument of 09:00 on the same day.
            return query
                .Where(d => d.DocumentTypeId == documentTypeId)
                .Where(d => d.Date.Date == date.Date)
                .ToListAsync();
        }

        /// <summary>
        /// Same day-level match as GetAllOfTypeAndDate, further narrowed to one destination
        /// location; all three conditions must hold.
        /// </summary>
        public Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            return query
                .Where(d => d.DocumentTypeId == documentTypeId)
                .Where(d => d.Date.Date == date.Date)
                .Where(d => d.DestinationLocationId == locationId)
                .ToListAsync();
        }

        /// <summary>
        /// Type is always required; series and supplier filters are added only when their Guid has
        /// a value, so passing both as null returns every document of the type.
        /// </summary>
        public Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);
            if (supplierId.HasValue)
                query = query.Where(d => d.SupplierId == supplierId);
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            return query
                .Where(d => d.DocumentTypeId == documentTypeId)
                .ToListAsync();
        }

        /// <summary>
        /// Mirrors the supplier variant with CustomerId in place of SupplierId.
        /// </summary>
        public Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);
            if (customerId.HasValue)
                query = query.Where(d => d.CustomerId == customerId);
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            return query
                .Where(d => d.DocumentTypeId == documentTypeId)
                .ToListAsync();
        }


        /// <summary>
        /// Returns the highest-numbered document of the type and series dated on the given day, or
        /// null when that day has none.
        /// </summary>
        public async Task<Document?> GetLastOfDate(Guid typeId, Guid seriesId, DateTime date)
        {
            var lastOfType = await _dbSet
                .AsNoTracking()
                .Where(d => d.DocumentTypeId == typeId)
                .Where(d => d.SeriesId == seriesId)
                .Where(d => d.Date.Date == date.Date)
                .OrderByDescending(d => d.Number)
                .FirstOrDefaultAsync();

            return lastOfType;
        }

        public async Task<int> GetMaxNumberAsync(Guid typeId, Guid seriesId)
        {
            // Casting Number to int? lets MaxAsync yield null on an empty set instead of throwing,
            // which the ?? 0 below turns into 0.
            var max = await _dbSet
                .Where(d => d.DocumentTypeId == typeId)
                .Where(d => d.SeriesId == seriesId)
                .MaxAsync(d => (int?)d.Number);

            return max ?? 0;
        }

        /// <summary>
        /// Latest Date among documents matching the optional type and series filters; the cast to
        /// DateTime? makes an empty match return null rather than throw.
        /// </summary>
        public async Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId)
        {
            var query = _dbSet.AsQueryable();
            if (documentTypeId.HasValue)
                query = query.Where(d => d.DocumentTypeId == documentTypeId);
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            return await query.MaxAsync(d => (DateTime?)d.Date);
        }
        /// <summary>
        /// Latest UpdatedAt for the optional series and destination filters, or null when nothing
        /// matches; includeDeleted lifts the global query filters so rows they would hide also
        /// count toward the maximum.
        /// </summary>
        public async Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = null, bool includeDeleted = false)
        {
            var query = _dbSet.AsQueryable();
            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);
            if (destinationLocationId.HasValue)
                query = query.Where(d => d.DestinationLocationId == destinationLocationId);
            if (includeDeleted)
                query = query.IgnoreQueryFilters();

            return await query.MaxAsync(d => (DateTime?)d.UpdatedAt);
        }
        public Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, Guid? destinationLocationId = null, string[]? includes = null, bool includeDeleted = false)
        {
            var query = _dbSet
                .AsNoTracking()
                .AsQueryable();

            // The >= makes the bound inclusive: a row updated exactly at dateTime is returned, so
            // passing the value from GetLastUpdatedAtAsync returns that last row again rather than
            // skipping it.
            query = query.Where(entity => entity.UpdatedAt >= dateTime);

            if (seriesId.HasValue)
                query = query.Where(entity => entity.SeriesId == seriesId);
            if (destinationLocationId.HasValue)
                query = query.Where(entity => entity.DestinationLocationId == destinationLocationId);
            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);
            if (includeDeleted)
                query = query.IgnoreQueryFilters();

            return query
                .ToListAsync();
        }

        /// <summary>
        /// First document of the type and series by ascending Number, or null when the pair has
        /// none.
        /// </summary>
        public async Task<Document?> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            var query = _dbSet.AsNoTracking()
                          .Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId);

            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            var first = await query
                        .OrderBy(d => d.Number)
                        .FirstOrDefaultAsync();

            return first;
        }
        /// <summary>
        /// Counterpart of GetFirstAsync, ordering by Number descending to take the highest.
        /// </summary>
        public async Task<Document?> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            var query = _dbSet.AsNoTracking()
                              .Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId);

            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            var first = await query
                                .OrderByDescending(d => d.Number)
                                .FirstOrDefaultAsync();

            return first;
        }

        public async Task<Document?> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            // The current document is loaded through the base FindByIdAsync to read its Number; an
            // unknown currentId yields null.
            var currentEntity = await FindByIdAsync(currentId);
            if (currentEntity == null)
                return null;

            // Matches a Number exactly one higher, so with current Number 7 it seeks 8; if 8 does
            // not exist in the type and series the result is null rather than 9.
            var query = _dbSet
                .AsNoTracking()
                .Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId)
                .Where(d => d.Number == currentEntity.Number + 1);

            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            var next = await query.FirstOrDefaultAsync();

            return next;
        }

        /// <summary>
        /// Same as GetNextAsync but seeks Number minus one, so current 7 seeks 6 and current 1
        /// seeks 0.
        /// </summary>
        public async Task<Document?> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            var currentEntity = await FindByIdAsync(currentId);
            if (currentEntity == null) 
                return null;

            var query = _dbSet
                .AsNoTracking()
                .Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId)
                .Where(d => d.Number == currentEntity.Number - 1);

            if (includes != null)
                foreach (var include in includes)
                    query = query.Include(include);

            var previous = await query.FirstOrDefaultAsync();

            return previous;
        }
    }
}
