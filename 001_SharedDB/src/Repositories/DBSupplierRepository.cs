/*
 * Queries suppliers for lists and lookups. The count query and the page query are built in the
 * same order: base query, then SupplierFilter, then text search. Both therefore apply the same
 * conditions, and the page query then adds ordering, skip and take.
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
    /// Suppliers, searchable by code, name and VAT number, ordered by code; looked up by code and
    /// narrowed by a SupplierFilter.
    /// </summary>
    public class DBSupplierRepository : DBBaseEntityRepository<Supplier>, ISupplierRepository
    {
        public DBSupplierRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [c => c.Id, c => c.Code, c => c.Name, c => c.VatNumber];
            DefaultOrder = [new OrderCriterion<Supplier>(c => c.Code, SortDirection.Ascending)];
        }

        private static IQueryable<Supplier> ApplyFilters(IQueryable<Supplier> query, SupplierFilter? filter)
        {
            // A null filter, or a filter with both flags null, leaves the query as it is. Each
            // flag that is set adds one equality condition, so Active = true keeps only active
            // suppliers.
            if (filter == null) return query;
            if (filter.Active != null) query = query.Where(s => s.Active == filter.Active);
            if (filter.SuppliesEggs != null) query = query.Where(s => s.SuppliesEggs == filter.SuppliesEggs);
            return query;
        }

        public async Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(s => s.Code == code);
        }

        public async Task<int> GetCountAsync(string? search, SupplierFilter? filter)
        {
            return await ApplySearch(ApplyFilters(Query(), filter), search).CountAsync();
        }

        public async Task<List<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search, SupplierFilter? filter, string[]? includes = null)
        {
            var query = ApplyOrderCriteria(ApplySearch(ApplyFilters(Query(includes), filter), search), null);
            // Page 3 with size 20 skips 40 rows and takes 20. Page 0 or below is treated as page
            // 1.
            return await query.Skip(Math.Max(pageNumber - 1, 0) * pageSize).Take(pageSize).ToListAsync();
        }
    }
}
