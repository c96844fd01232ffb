/*
 * Implements the generic repository over one EF Core DbSet. Every read starts from Query, which
 * reads untracked, can lift the global query filters and adds includes. Listings then pass through
 * ApplySearch and ApplyOrderCriteria, which subclasses steer by setting SearchFields and
 * DefaultOrder in their constructors. Writes set entity state directly and clear the change
 * tracker after each save, so the context holds nothing between calls. First, last, next and
 * previous navigation works over the full ordered list of Ids.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Common work of every repository: reads without tracking, soft deletes, search over
    /// SearchFields and ordering by DefaultOrder when the caller gives none. The Sync methods save
    /// through the synchronous path, which keeps the timestamps the rows arrive with.
    /// </summary>
    public class DBBaseEntityRepository<TEntity> : IBaseEntityRepository<TEntity> where TEntity : BaseDBEntity
    {
        protected readonly AppDbContext _dbContext;
        protected readonly DbSet<TEntity> _dbSet;

        /// <summary>
        /// Selectors of the searched members; ApplySearch strips the Convert node that boxes a
        /// value member to object.
        /// </summary>
        protected virtual Expression<Func<TEntity, object>>[] SearchFields { get; init; } = [];
        /// <summary>
        /// Applied whenever a caller passes no order; if it is also empty, rows come by CreatedAt,
        /// then Id.
        /// </summary>
        protected List<OrderCriterion<TEntity>> DefaultOrder { get; set; } = [];

        public DBBaseEntityRepository(AppDbContext dbContext)
        {
            _dbContext = dbContext;
            _dbSet = dbContext.Set<TEntity>();
        }

        protected IQueryable<TEntity> Query(string[]? includes = null, bool includeDeleted = false)
        {
            // Untracked reads, together with the tracker clears below, let a write attach a
            // caller's instance that has the same Id as a row read earlier.
            IQueryable<TEntity> query = _dbSet.AsNoTracking();
            // Lifts every global query filter of the entity type, not just one.
            if (includeDeleted) query = query.IgnoreQueryFilters();
            // Each entry is a navigation path string; nested paths are dotted, as in
            // "DocumentLines.DocumentLineAllocations".
            foreach (var include in includes ?? []) query = query.Include(include);
            return query;
        }

        /// <summary>
        /// Keeps the rows where any search field matches: text fields by a case-insensitive LIKE,
        /// Guid fields when the text is that Guid, other fields by their text.
        /// </summary>
        protected IQueryable<TEntity> ApplySearch(IQueryable<TEntity> query, string? search)
        {
            if (string.IsNullOrWhiteSpace(search) || SearchFields == null || SearchFields.Length == 0) return query;
            var parameter = Expression.Parameter(typeof(TEntity), "e");
            // The trimmed text is wrapped in %, so " abc " becomes "%abc%" and matches anywhere in
            // the field.
            var pattern = Expression.Constant($"%{search.Trim()}%");
            // Finds the Like(DbFunctions, string, string) overload so it can be called inside the
            // built expression tree.
            var like = typeof(DbFunctionsExtensions).GetMethod(nameof(DbFunctionsExtensions.Like), [typeof(DbFunctions), typeof(string), typeof(string)])!;
            Expression? body = null;
            foreach (var field in SearchFields)
            {
                var member = field.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : field.Body;
                // Each selector has its own parameter; rebinding them all to the shared e lets the
                // conditions join into one lambda.
                member = new ParameterReplacer(field.Parameters[0], parameter).Visit(member);
                // Unwraps Nullable, so a Guid? member takes the Guid branch.
                var type = Nullable.GetUnderlyingType(member.Type) ?? member.Type;
                Expression? condition;
                if (type == typeof(Guid))
                {
                    // Non-Guid text drops only this field; the remaining fields are still tried.
                    if (!Guid.TryParse(search.Trim(), out var guid)) continue;
                    // Both sides are compared as Guid?, so nullable and non-nullable Guid members
                    // are handled alike.
                    condition = Expression.Equal(Expression.Convert(member, typeof(Guid?)), Expression.Constant(guid, typeof(Guid?)));
                }
                else
                {
                    // Non-string members are compared by their ToString text, which EF Core has to
                    // translate into SQL.
                    var text = member.Type == typeof(string) ? member : Expression.Call(member, member.Type.GetMethod(nameof(ToString), Type.EmptyTypes)!);
                    condition = Expression.Call(like, Expression.Constant(EF.Functions), text, pattern);
                }
                // Conditions are joined by OR, so a match on any one field keeps the row.
                body = body == null ? condition : Expression.OrElse(body, condition);
            }
            // When every field was skipped, for example Guid-only fields with non-Guid text, no
            // row matches rather than every row.
            return body == null ? query.Where(_ => false) : query.Where(Expression.Lambda<Func<TEntity, bool>>(body, parameter));
        }

        protected IQueryable<TEntity> ApplyOrderCriteria(IQueryable<TEntity> query, List<OrderCriterion<TEntity>>? orderCriteria)
        {
            // The caller's criteria win when there is at least one; otherwise DefaultOrder is
            // used.
            var criteria = orderCriteria is { Count: > 0 } ? orderCriteria : DefaultOrder;
            if (criteria == null || criteria.Count == 0) return query.OrderBy(e => e.CreatedAt).ThenBy(e => e.Id);
            IOrderedQueryable<TEntity>? ordered = null;
            foreach (var criterion in criteria)
            {
                var ascending = criterion.Direction == SortDirection.Ascending;
                // The first criterion opens the ordering with OrderBy; each later one refines it
                // with ThenBy.
                ordered = ordered == null
                    ? (ascending ? query.OrderBy(criterion.KeySelector) : query.OrderByDescending(criterion.KeySelector))
                    : (ascending ? ordered.ThenBy(criterion.KeySelector) : ordered.ThenByDescending(criterion.KeySelector));
            }
            // Id is the last key on every path, so rows equal on all criteria keep a fixed order,
            // which paging and the Id-list navigation depend on.
            return ordered!.ThenBy(e => e.Id);
        }

        public virtual async Task<TEntity?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await Query(includes).FirstOrDefaultAsync(e => e.Id == id);
        }

        public virtual async Task<List<TEntity>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null)
        {
            // The ids are lifted to Guid? to match the nullable Id in Contains.
            var list = ids.Select(id => (Guid?)id).ToList();
            return await Query(includes).Where(e => list.Contains(e.Id)).ToListAsync();
        }

        public virtual async Task<DateTime?> GetLastUpdatedAt()
        {
            // The newest UpdatedAt over all rows, deleted ones included; the cast to DateTime?
            // makes an empty table give null instead of throwing.
            return await Query(includeDeleted: true).MaxAsync(e => (DateTime?)e.UpdatedAt);
        }

        public virtual async Task<List<TEntity>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            // The comparison is strict: with dateTime 10:00:00, a row updated at exactly 10:00:00
            // is not returned.
            return await Query(includes, includeDeleted).Where(e => e.UpdatedAt > dateTime).ToListAsync();
        }

        public virtual async Task<List<TEntity>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await ApplyOrderCriteria(Query(includes, includeDeleted), null).ToListAsync();
        }

        public virtual async Task<int> GetCountAsync(string? search = null)
        {
            // Counts with search applied but without includes or ordering.
            return await ApplySearch(Query(), search).CountAsync();
        }

        public virtual async Task<List<TEntity>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            return await GetPaginated2Async(pageNumber, pageSize, search, null, includes);
        }

        public virtual async Task<List<TEntity>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
        {
            var query = ApplyOrderCriteria(ApplySearch(Query(includes), search), orderCriteria);
            // Pages start at 1, and 0 or less reads as page 1; page 3 of size 20 skips 40 rows and
            // takes 20.
            return await query.Skip(Math.Max(pageNumber - 1, 0) * pageSize).Take(pageSize).ToListAsync();
        }

        public virtual async Task<TEntity?> GetFirstAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
        {
            return await ApplyOrderCriteria(Query(includes), orderCriteria).FirstOrDefaultAsync();
        }

        public virtual async Task<TEntity?> GetLastAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
        {
            var ids = await OrderedIdsAsync(orderCriteria);
            // Takes the last Id of the ordered list and reloads that row with includes; an empty
            // table gives null.
            return ids.Count == 0 ? null : await FindByIdAsync(ids[^1]!.Value, includes);
        }

        public virtual async Task<TEntity?> GetNextAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
        {
            return await StepAsync(currentId, 1, orderCriteria, includes);
        }

        public virtual async Task<TEntity?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
        {
            return await StepAsync(currentId, -1, orderCriteria, includes);
        }

        private async Task<List<Guid?>> OrderedIdsAsync(List<OrderCriterion<TEntity>>? orderCriteria)
        {
            // Only Ids are selected, but the list still holds one entry per row in the table.
            return await ApplyOrderCriteria(Query(), orderCriteria).Select(e => e.Id).ToListAsync();
        }

        /// <summary>
        /// The entity <paramref name="step"/> places from currentId under the order; null past either end.
        /// </summary>
        private async Task<TEntity?> StepAsync(Guid currentId, int step, List<OrderCriterion<TEntity>>? orderCriteria, string[]? includes)
        {
            var ids = await OrderedIdsAsync(orderCriteria);
            var index = ids.IndexOf(currentId) + step;
            // The separate IndexOf check matters: an unknown Id gives -1, and -1 + 1 would
            // otherwise land on index 0 and return the first row.
            return index < 0 || index >= ids.Count || ids.IndexOf(currentId) < 0 ? null : await FindByIdAsync(ids[index]!.Value, includes);
        }

        public virtual async Task<List<TEntity>> AddManyAsync(List<TEntity> entities)
        {
            // A new Guid is given only to rows that have no Id.
            foreach (var entity in entities) entity.Id ??= Guid.NewGuid();
            await _dbSet.AddRangeAsync(entities);
            await _dbContext.SaveChangesAsync();
            // Clearing the tracker leaves the returned entities detached.
            _dbContext.ChangeTracker.Clear();
            return entities;
        }

        /// <summary>
        /// Stores the full set as received and marks deleted the rows that it no longer holds.
        /// </summary>
        public virtual async Task<List<TEntity>> SyncAllAsync(List<TEntity> entities)
        {
            var ids = entities.Select(e => e.Id).ToList();
            // Rows absent from the incoming set are read through the filtered Query; an empty
            // incoming list selects every such row.
            var removed = await Query().Where(e => !ids.Contains(e.Id)).ToListAsync();
            foreach (var entity in removed) entity.IsDeleted = true;
            // Incoming rows are saved first, then the removed ones, each through SyncAsync.
            return await SyncManyAsync([.. entities, .. removed]);
        }

        public virtual async Task<List<TEntity>> SyncManyAsync(List<TEntity> entities)
        {
            var result = new List<TEntity>();
            // Rows are saved one at a time, each with its own save, so a failure partway leaves
            // the earlier rows stored.
            foreach (var entity in entities) result.Add(await SyncAsync(entity));
            return result;
        }

        public virtual async Task<TEntity> SyncAsync(TEntity entity)
        {
            entity.Id ??= Guid.NewGuid();
            // The check includes deleted rows, so an Id that exists only as a deleted row is
            // updated, not inserted a second time.
            var exists = await Query(includeDeleted: true).AnyAsync(e => e.Id == entity.Id);
            // Only this entity is put in that state; the objects it references are not marked by
            // this call.
            _dbContext.Entry(entity).State = exists ? EntityState.Modified : EntityState.Added;
            _dbContext.SaveChanges();
            // Clearing the tracker lets the next row with the same Id be attached without
            // conflict.
            _dbContext.ChangeTracker.Clear();
            return entity;
        }

        public virtual async Task<TEntity> AddAsync(TEntity entity)
        {
            entity.Id ??= Guid.NewGuid();
            _dbContext.Entry(entity).State = EntityState.Added;
            await _dbContext.SaveChangesAsync();
            _dbContext.ChangeTracker.Clear();
            return entity;
        }

        public virtual async Task<TEntity> UpdateAsync(TEntity entity)
        {
            _dbContext.Entry(entity).State = EntityState.Modified;
            // CreatedAt keeps its stored value; every other column takes the caller's value, nulls
            // included.
            _dbContext.Entry(entity).Property(e => e.CreatedAt).IsModified = false;
            await _dbContext.SaveChangesAsync();
            _dbContext.ChangeTracker.Clear();
            return entity;
        }

        public virtual async Task<TEntity> AddOrUpdateAsync(TEntity entity)
        {
            // An entity without an Id goes straight to AddAsync, which assigns one.
            var exists = entity.Id.HasValue && await Query(includeDeleted: true).AnyAsync(e => e.Id == entity.Id);
            return exists ? await UpdateAsync(entity) : await AddAsync(entity);
        }

        public virtual async Task<bool> DeleteAsync(TEntity entity)
        {
            // A null Id gives false without a database call.
            return entity.Id.HasValue && await DeleteAsync(entity.Id.Value);
        }

        public virtual async Task<bool> DeleteAsync(Guid id)
        {
            // Read with tracking, unlike Query, so the change to IsDeleted is detected and saved.
            var stored = await _dbSet.FirstOrDefaultAsync(e => e.Id == id);
            if (stored == null) return false;
            stored.IsDeleted = true;
            await _dbContext.SaveChangesAsync();
            _dbContext.ChangeTracker.Clear();
            return true;
        }

        public virtual async Task<bool> DeleteManyAsync(Guid[] ids)
        {
            var deleted = false;
            // Every id is tried; the result is true when at least one of them was found.
            foreach (var id in ids) deleted |= await DeleteAsync(id);
            return deleted;
        }

        private sealed class ParameterReplacer(ParameterExpression from, ParameterExpression to) : ExpressionVisitor
        {
            /// <summary>
            /// Only the selector's own parameter is swapped; any other parameter node is left
            /// unchanged.
            /// </summary>
            protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : base.VisitParameter(node);
        }
    }
}
