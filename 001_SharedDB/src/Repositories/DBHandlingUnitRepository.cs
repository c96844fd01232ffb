/*
 * Reads handling units for lookup, listing and incremental sync, and finds the highest numbering
 * counter used. The listing, last-updated and changed-since queries share ApplyFilters, which
 * narrows by series and label code, and each of them can lift global query filters so deleted rows
 * are included. Reads that return entities run without change tracking, so those entities are
 * detached from the context.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using System.Data;
using System.Linq.Expressions;
namespace Shared.DB.Repositories
{
    public class DBHandlingUnitRepository : DBBaseEntityRepository<HandlingUnit>, IHandlingUnitRepository
    {
        public DBHandlingUnitRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [];
        }

        /// <summary>
        /// Each criterion that is set adds another Where, so the criteria combine with AND, and
        /// blank or whitespace-only strings are skipped. LabelCode requires an exact match, while
        /// LabelCodeSearch matches any label that contains the text, so when both are set a row
        /// must satisfy both.
        /// </summary>
        private IQueryable<HandlingUnit> ApplyFilters(IQueryable<HandlingUnit> query, HandlingUnitFilter? filter)
        {
            if (filter == null)
            {
                return query;
            }

            if (filter.SeriesId != null)
            {
                query = query.Where(p => p.SeriesId == filter.SeriesId);
            }

            if (!string.IsNullOrWhiteSpace(filter.LabelCode))
            {
                query = query.Where(p => p.LabelCode == filter.LabelCode);
            }

            if (!string.IsNullOrWhiteSpace(filter.LabelCodeSearch))
            {
                query = query.Where(p => p.LabelCode.Contains(filter.LabelCodeSearch));
            }

            return query;
        }

        public async Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null)
        {
            IQueryable<HandlingUnit> query = _dbSet
              .AsNoTracking();

            query = query.Where(entity => entity.LabelCode == labelCode);
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            // Returns null when no unit carries that label code.
            var handlingUnit = await query.FirstOrDefaultAsync();
            return handlingUnit;
        }

        public async Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = default, string[]? includes = null, bool includeDeleted = false)
        {
            IQueryable<HandlingUnit> query = _dbSet
               .AsNoTracking();

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }


            // IgnoreQueryFilters drops every global query filter defined for HandlingUnit, not
            // only a filter on deleted rows.
            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }

            var entities = await query.ToListAsync();
            return entities;
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = default, bool includeDeleted = false)
        {
            IQueryable<HandlingUnit> query = _dbSet
               .AsNoTracking();

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }

            // The nullable cast makes MaxAsync yield null instead of throwing when no rows match,
            // so a caller with no matching units gets null.
            var lastUpdatedAt = await query.MaxAsync(entity => (DateTime?)entity.UpdatedAt);
            return lastUpdatedAt;
        }

        public async Task<List<HandlingUnit>?> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = default, string[]? includes = null, bool includeDeleted = false)
        {
            IQueryable<HandlingUnit> query = _dbSet
               .AsNoTracking();
            // The comparison is strictly greater, so passing the value from GetLastUpdatedAtAsync
            // returns only rows changed after it. When nothing has changed, the result is an empty
            // list, never null.
            query = query.Where(entity => entity.UpdatedAt > dateTime);

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }

            var handlingUnits = await query.ToListAsync();
            return handlingUnits;
        }

        public async Task<int> GetLastCounterAsync(Series series, Location location, DateTime date)
        {
            IQueryable<HandlingUnit> query = _dbSet;
            // Only calendar days are compared, so a date of 14:30 matches units dated at any time
            // that day. With counters 3 and 7 for the series, location and day, the result is 7.
            // With no matching units, the nullable max is null and ?? turns it into 0.
            int LastCounter =     await query.Where(d => d.SeriesCode == series.Code && d.LocationCode == location.Code && d.Date.Date == date.Date)
                .MaxAsync(d => (int?)d.Counter) ?? 0;  
             
            return LastCounter; 
            }
    }
}
