/*
 * Declares the common async repository contract for any entity deriving from BaseDBEntity, keyed
 * by Guid. Reads take an optional includes array, and listing calls can also take includeDeleted,
 * which defaults to false. Writes cover single and batch add, update, sync and delete.
 */
using Shared.Data.Common;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Interfaces
{
    public interface IBaseEntityRepository<TEntity> where TEntity : BaseDBEntity
    {
        Task<TEntity?> FindByIdAsync(Guid id, string[]? includes = null);
        Task<List<TEntity>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null);

        /// <summary>
        /// The nullable result must be handled before it can serve as the dateTime argument of
        /// GetUpdatedSinceAsync.
        /// </summary>
        Task<DateTime?> GetLastUpdatedAt();
        Task<List<TEntity>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);

        Task<List<TEntity>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
        Task<int> GetCountAsync(string? search = null);
        Task<List<TEntity>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
        /// <summary>
        /// Like GetPaginatedAsync but also accepts OrderCriterion entries for ordering.
        /// </summary>
        Task<List<TEntity>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
        Task<TEntity?> GetFirstAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
        Task<TEntity?> GetLastAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
        /// <summary>
        /// Next and previous are located relative to currentId under the given order criteria; both
        /// may return null.
        /// </summary>
        Task<TEntity?> GetNextAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
        Task<TEntity?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);

		Task<List<TEntity>> AddManyAsync(List<TEntity> entities);
		Task<List<TEntity>> SyncAllAsync(List<TEntity> entities);
		Task<List<TEntity>> SyncManyAsync(List<TEntity> entities);
		Task<TEntity> SyncAsync(TEntity entity);

		Task<TEntity> AddAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task<TEntity> AddOrUpdateAsync(TEntity entity);
        /// <summary>
        /// Delete overloads accept an entity, an id, or an id array, and each reports a bool.
        /// </summary>
        Task<bool> DeleteAsync(TEntity entity);
        Task<bool> DeleteAsync(Guid id);
        Task<bool> DeleteManyAsync(Guid[] ids);
    }
}
