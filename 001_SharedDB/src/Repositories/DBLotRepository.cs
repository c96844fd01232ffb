/*
 * Repository for Lot rows that adds an exact code lookup and filtered reads, including the latest
 * update time and the rows changed after a given time. ApplyFilters turns a LotFilter into a chain
 * of Where clauses and is shared by the list, last-updated and changed-since reads, so all three
 * select the same rows for the same filter. The two timestamp reads can also bypass the context's
 * global query filters to reach deleted rows.
 */
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Shared.DB.Repositories
{
    public class DBLotRepository : DBBaseEntityRepository<Lot>, ILotRepository
    {

        public DBLotRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Search covers Code and EggProducerCode.
            SearchFields = new Expression<Func<Lot, object>>[]
            {
                l => l.Code,
                l => l.EggProducerCode,
            };
        }

        public async Task<Lot> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<Lot> query = _dbSet.AsNoTracking().AsQueryable();

            query = query.Where(lot => lot.Code == code);

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Each set criterion adds a Where, so criteria combine with AND; unset nullable values and
        /// null or whitespace strings are skipped. Example: LotTypeId set and CodeSearch "12"
        /// yields only lots of that type whose Code contains "12".
        /// </summary>
        private IQueryable<Lot> ApplyFilters(IQueryable<Lot> query, LotFilter filter)
        {
            if (filter == null) return query;

            if (filter.LotTypeId.HasValue)
            {
                query = query.Where(p => p.LotTypeId == filter.LotTypeId);
            }

            if (filter.SeriesId.HasValue)
            {
                query = query.Where(p => p.SeriesId == filter.SeriesId);
            }

            if (filter.ProductId.HasValue)
            {
                query = query.Where(p => p.ProductId == filter.ProductId);
            }

            if (filter.PackingCenterLocationId.HasValue)
            {
                query = query.Where(p => p.PackingCenterLocationId == filter.PackingCenterLocationId);
            }

            if (filter.ProductionDate.HasValue)
            {
                query = query.Where(p => p.ProductionDate == filter.ProductionDate);
            }

            if (!string.IsNullOrWhiteSpace(filter.EggProducerCode))
            {
                query = query.Where(p => p.EggProducerCode == filter.EggProducerCode);
            }

            // Code and CodeSearch can both be set; a row must then equal Code and also contain
            // CodeSearch.
            if (!string.IsNullOrWhiteSpace(filter.Code))
            {
                query = query.Where(p => p.Code == filter.Code);
            }

            if (!string.IsNullOrWhiteSpace(filter.CodeSearch))
            {
                query = query.Where(p => p.Code.Contains(filter.CodeSearch));
            }

            return query;
        }

        /// <summary>
        /// Unlike the two timestamp reads below, this list read never bypasses global query
        /// filters.
        /// </summary>
        public async Task<List<Lot>> GetAllAsync(LotFilter filter = null, string[]? includes = null)
        {
            IQueryable<Lot> query = _dbSet.AsNoTracking().AsQueryable();

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            return await query.ToListAsync<Lot>();
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(LotFilter filter = null, bool includeDeleted = false)
        {
            IQueryable<Lot> query = _dbSet.AsNoTracking().AsQueryable();

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includeDeleted)
            {
                // IgnoreQueryFilters drops every global query filter configured for Lot, not only
                // one for deleted rows.
                query = query.IgnoreQueryFilters();
            }

            // The cast to DateTime? makes MaxAsync return null when no row matches instead of
            // throwing on an empty sequence.
            return await query.MaxAsync(entity => (DateTime?)entity.UpdatedAt);
        }

        public async Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            IQueryable<Lot> query = _dbSet.AsNoTracking().AsQueryable();
            
            // The comparison is strictly greater than, so passing the value returned by
            // GetLastUpdatedAtAsync excludes rows stamped exactly at that time.
            query = query.Where(entity => entity.UpdatedAt > dateTime);
            
            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            if (includes != null)
            {
                foreach (var includeProperty in includes)
                {
                    query = query.Include(includeProperty);
                }
            }

            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }
            
            return await query.ToListAsync<Lot>();
        }
    }
}
