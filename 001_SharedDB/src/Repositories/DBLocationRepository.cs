/*
 * Lists locations through one pipeline: the base Query with includes, then the LocationFilter
 * conditions, then text search for the paged list, then ordering and paging. Type-level flags are
 * matched through the Type navigation inside the query, so they need no include. The static filter
 * helper keeps no state; it only narrows the query it is given.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Locations, searchable by code, name and egg producer code, ordered by code; narrowed by a
    /// LocationFilter, whose type flags are read off the location's type.
    /// </summary>
    public class DBLocationRepository : DBBaseEntityRepository<Location>, ILocationRepository
    {
        public DBLocationRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name, c => c.EggProducerCode];
            DefaultOrder = [new OrderCriterion<Location>(c => c.Code, SortDirection.Ascending)];
        }

        /// <summary>
        /// Each property that is set adds one Where, so the set criteria combine with AND, and a
        /// null property is ignored. For example, Active = true with IsRoot = false keeps only
        /// active locations whose type is not a root.
        /// </summary>
        private static IQueryable<Location> ApplyFilters(IQueryable<Location> query, LocationFilter? filter)
        {
            if (filter == null) return query;
            // An empty Ids list matches no location, while an empty ExcludedIds list excludes
            // nothing.
            if (filter.Ids != null) query = query.Where(l => filter.Ids.Contains(l.Id!.Value));
            if (filter.ExcludedIds != null) query = query.Where(l => !filter.ExcludedIds.Contains(l.Id!.Value));
            if (filter.ParentId != null) query = query.Where(l => l.ParentId == filter.ParentId);
            if (filter.TypeId != null) query = query.Where(l => l.TypeId == filter.TypeId);
            // These three flags are read from the joined location type; the flags below are the
            // location's own columns.
            if (filter.ProducesEggs != null) query = query.Where(l => l.Type.ProducesEggs == filter.ProducesEggs);
            if (filter.HasStock != null) query = query.Where(l => l.Type.HasStock == filter.HasStock);
            if (filter.IsRoot != null) query = query.Where(l => l.Type.IsRoot == filter.IsRoot);
            if (filter.CanReceiveEggs != null) query = query.Where(l => l.CanReceiveEggs == filter.CanReceiveEggs);
            if (filter.CanStoreFinishedProducts != null) query = query.Where(l => l.CanStoreFinishedProducts == filter.CanStoreFinishedProducts);
            if (filter.CanSupplyProductionComponents != null) query = query.Where(l => l.CanSupplyProductionComponents == filter.CanSupplyProductionComponents);
            if (filter.IsVirtual != null) query = query.Where(l => l.IsVirtual == filter.IsVirtual);
            if (filter.Active != null) query = query.Where(l => l.Active == filter.Active);
            return query;
        }

        public async Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await ApplyOrderCriteria(ApplyFilters(Query(includes, includeDeleted), filter), null).ToListAsync();
        }

        public async Task<List<Location>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, LocationFilter? filter = null, string[]? includeProperties = null)
        {
            // Filters and search run before ordering and Skip/Take, so paging works on the
            // narrowed, sorted set.
            var query = ApplyOrderCriteria(ApplySearch(ApplyFilters(Query(includeProperties), filter), search), null);
            // Page numbers start at 1, and zero or a negative number is clamped to the first page.
            // With pageSize 25, page 3 skips 50 rows and takes 25.
            return await query.Skip(Math.Max(pageNumber - 1, 0) * pageSize).Take(pageSize).ToListAsync();
        }
    }
}
