/*
 * Declares the reads and writes that entity services of a BaseDBEntity type share. They cover
 * lookups by id, counts and paging, first, last, next and previous navigation along order
 * criteria, bulk sync and save, and single add, update, save and delete.
 */
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// The members every entity service shares, as DBBaseEntityService implements them; each
	/// I*Service adds only its own.
	/// </summary>
	public interface IBaseEntityService<TEntity> where TEntity : BaseDBEntity
	{
		Task<TEntity?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<TEntity>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null);
		Task<List<TEntity>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<List<TEntity>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<int> GetCountAsync(string? search = null);
		Task<PaginatedResult<TEntity>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		/// <summary>
		/// Unlike GetPaginatedAsync, this variant also takes order criteria.
		/// </summary>
		Task<PaginatedResult<TEntity>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
		Task<TEntity?> GetFirstAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
		Task<TEntity?> GetLastAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Steps from the entity with currentId along the given order criteria.
		/// </summary>
		Task<TEntity?> GetNextAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
		Task<TEntity?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null);
		Task<List<TEntity>> SyncManyAsync(List<TEntity> entities);
		Task<TEntity?> AddAsync(TEntity entity);
		Task<TEntity?> UpdateAsync(TEntity entity);
		Task<TEntity?> SaveAsync(TEntity entity);
		/// <summary>
		/// Reports how many entities were created and how many were updated.
		/// </summary>
		Task<(int created, int updated)> SaveManyAsync(List<TEntity> entities);
		Task<bool> DeleteAsync(TEntity entity);
	}
}
