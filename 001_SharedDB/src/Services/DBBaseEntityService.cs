using Microsoft.EntityFrameworkCore;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Shared.DB.Services
{
	/// <summary>
	/// Base service that delegates to the repository, wraps multi-row writes in transactions and
	/// raises an entity event after each write.
	/// </summary>
	public class DBBaseEntityService<TEntity> where TEntity : BaseDBEntity
	{
		protected readonly AppDbContext _dbContext;
		protected readonly IBaseEntityRepository<TEntity> _repository;
		protected readonly IEntityEventStore _entityEventStore;

		public DBBaseEntityService(AppDbContext dbContext, IBaseEntityRepository<TEntity> repository, IEntityEventStore entityEventStore)
		{
			_dbContext = dbContext;
			_repository = repository;
			_entityEventStore = entityEventStore;
		}

		public async Task<TEntity?> FindByIdAsync(Guid id, string[]? includes = null)
		{
			return await _repository.FindByIdAsync(id, includes);
		}
		
		public async Task<List<TEntity>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null)
		{
			return await _repository.GetByIdsAsync(ids, includes);
		}

		public async Task<List<TEntity>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
		{
			return await _repository.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
		}

		/// <summary>
		/// Retrieves all entities.
		/// </summary>
		/// <param name="includes">List of related entities to include in the result.</param>
		/// <param name="includeDeleted">Flag to include deleted entities in the result.</param>
		/// <returns>A list of all entities.</returns>
		public async Task<List<TEntity>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
		{
			return await _repository.GetAllAsync(includes, includeDeleted);
		}

		/// <summary>
		/// Retrieves the total count of entities, optionally filtered by a search term.
		/// </summary>
		/// <param name="search">An optional search term to filter entities.</param>
		/// <returns>The total count of entities.</returns>
		public async Task<int> GetCountAsync(string? search = null)
		{
			return await _repository.GetCountAsync(search);
		}

		/// <summary>
		/// Retrieves a paginated list of entities.
		/// </summary>
		/// <param name="pageNumber">The page number to retrieve.</param>
		/// <param name="pageSize">The number of entities per page.</param>
		/// <param name="search">An optional search term to filter entities.</param>
		/// <param name="includes">List of related entities to include in the result.</param>
		/// <returns>A paginated list of entities.</returns>
		public async Task<PaginatedResult<TEntity>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
		{
			var totalItemCount = await _repository.GetCountAsync(search);
			// Example: 25 items with pageSize 10 gives Ceiling(2.5), which is 3 pages. A pageSize
			// of 0 turns the division into Infinity or NaN before the int cast, so callers must
			// pass a positive size.
			var totalPages = (int) Math.Ceiling((double) totalItemCount / pageSize);
			
			if (totalPages <= 0) totalPages = 1; // Ensure at least one page
			
			// Set pageNumber to totalPages if it is -1, useful if the user wants to go to the last page
			if (pageNumber == -1) pageNumber = totalPages;
			
			// Clamp pageNumber between 1 and totalPages
			pageNumber = Math.Min(pageNumber, totalPages);
			// Any value below 1, including -1 when there are no items, ends up on page 1.
			if (pageNumber < 1) pageNumber = 1;
			
			var drivers = new List<TEntity>();
			
			// A repository failure is written to the console and yields an empty page that still
			// reports the real counts. The exception does not reach the caller.
			try
			{
				drivers = await _repository.GetPaginatedAsync(pageNumber, pageSize, search, includes);
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
			
			return new PaginatedResult<TEntity>
			{
				Items = drivers,
				TotalPages = totalPages,
				CurrentPage = pageNumber,
				PageSize = pageSize,
				TotalItems = totalItemCount
			};
		}
		
		/// <summary>
		/// Uses the same page clamping and failure handling as GetPaginatedAsync, but passes order
		/// criteria through to the repository.
		/// </summary>
		public async Task<PaginatedResult<TEntity>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
		{
			var totalItemCount = await _repository.GetCountAsync(search);
			var totalPages = (int) Math.Ceiling((double) totalItemCount / pageSize);
			
			if (totalPages <= 0) totalPages = 1; // Ensure at least one page
			
			// Set pageNumber to totalPages if it is -1, useful if the user wants to go to the last page
			if (pageNumber == -1) pageNumber = totalPages;
			
			// Clamp pageNumber between 1 and totalPages
			pageNumber = Math.Min(pageNumber, totalPages);
			if (pageNumber < 1) pageNumber = 1;
			
			var drivers = new List<TEntity>();
			
			try
			{
				drivers = await _repository.GetPaginated2Async(pageNumber, pageSize, search, orderCriteria, includes);
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
			
			return new PaginatedResult<TEntity>
			{
				Items = drivers,
				TotalPages = totalPages,
				CurrentPage = pageNumber,
				PageSize = pageSize,
				TotalItems = totalItemCount
			};
		}

		/// <summary>
		/// Service for retrieving the first entity in the context. The first entity is determined based on the order criteria provided.
		/// </summary>
		/// <param name="orderCriteria">A list of order criteria to determine the order of entities. Defaults to null.</param>
		/// <param name="includes">Additional related entities to include in the query. Defaults to null.</param>
		/// <returns>The first entity that matches the provided criteria.</returns>
		public async Task<TEntity?> GetFirstAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
		{
			return await _repository.GetFirstAsync(orderCriteria, includes);
		}

		/// <summary>
		/// Retrieves the last entity according to the specified order criteria and includes.
		/// </summary>
		/// <param name="orderCriteria">The order criteria to use for sorting entities. Defaults to no specific order.</param>
		/// <param name="includes">The related entities to include in the result. Defaults to no related entities.</param>
		/// <returns>The last entity according to the specified order criteria and includes.</returns>
		public async Task<TEntity?> GetLastAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
		{
			return await _repository.GetLastAsync(orderCriteria, includes);
		}

		/// <summary>
		/// Retrieves the next entity after a given ID based on the specified order criteria.
		/// </summary>
		/// <param name="currentId">The ID of the current entity.</param>
		/// <param name="orderCriteria">The order criteria to use for sorting entities. Defaults to no specific order.</param>
		/// <param name="includes">The related entities to include in the result. Defaults to no related entities.</param>
		/// <returns>The next entity after the given ID based on the provided order criteria.</returns>
		public async Task<TEntity?> GetNextAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
		{
			return await _repository.GetNextAsync(currentId, orderCriteria, includes);
		}

		/// <summary>
		/// Retrieves the previous entity based on the provided current ID, order criteria, and includes.
		/// </summary>
		/// <param name="currentId">The ID of the current entity.</param>
		/// <param name="orderCriteria">The order criteria to use for sorting entities. Defaults to no specific order.</param>
		/// <param name="includes">The related entities to include in the result. Defaults to no related entities.</param>
		/// <returns>The previous entity based on the provided current ID, order criteria, and includes.</returns>
		public async Task<TEntity?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null)
		{
			return await _repository.GetPreviousAsync(currentId, orderCriteria, includes);
		}
		
		/// <summary>
		/// Syncs a list of entities with the server.
		/// If the entity does not have an ID, it is added to the server.
		/// </summary>
		/// <param name="entities">The entities to sync.</param>
		/// <returns>
		/// A list of entities that were synced. Entities that were not synced are not included in the result.
		/// </returns>
		public virtual async Task<List<TEntity>> SyncManyAsync(List<TEntity> entities)
		{
			// Joins an open ambient transaction instead of starting a nested one. In that case
			// commit and rollback are left to whoever owns the outer transaction. No event is
			// raised for a sync.
			using var transaction = _dbContext.Database.CurrentTransaction == null ? await _dbContext.Database.BeginTransactionAsync() : null;

			try
			{
				var result = await _repository.SyncManyAsync(entities);
				if (transaction != null) await transaction.CommitAsync();
				return result;
			}
			catch
			{
				if (transaction != null) await transaction.RollbackAsync();
				throw;
			}
		}
		
		public virtual async Task<TEntity?> AddAsync(TEntity entity)
		{
			var result = await _repository.AddAsync(entity);
			// The event carries the instance that was passed in, not the returned result. The egg
			// grader override raises with the result instead.
			await _entityEventStore.Raise(new EntityCreatedEvent<TEntity>(entity));
			return result;
		}

		/// <summary>
		/// Updates an existing entity asynchronously.
		/// </summary>
		/// <param name="entity">The entity to be updated.</param>
		/// <returns>A task representing the asynchronous operation.</returns>
		public virtual async Task<TEntity?> UpdateAsync(TEntity entity)
		{
			var result = await _repository.UpdateAsync(entity);
			await _entityEventStore.Raise(new EntityUpdatedEvent<TEntity>(entity));
			return result;
		}
		
		/// <summary>
		/// Saves the specified entity to the database.
		/// -------------------------------------
		/// If the entity does not have an ID, a new entity will be added to the database.
		/// If the entity has an ID, the existing entity will be updated.
		/// </summary>
		/// <param name="entity">The entity to save.</param>
		/// <returns>
		/// The saved entity.
		/// </returns>
		public virtual async Task<TEntity?> SaveAsync(TEntity entity)
		{
			if (!entity.Id.HasValue)
			{
				return await AddAsync(entity);
			}
			else
			{
				return await UpdateAsync(entity);
			}
		}

		/// <summary>
		/// Saves the entities asynchronously.
		/// </summary>
		/// <param name="entities">The entities to save.</param>
		/// <returns>A task representing the asynchronous operation.</returns>
		public async Task<(int created, int updated)> SaveManyAsync(List<TEntity> entities)
		{
			// All rows commit together or none do. Events are not raised per entity here.
			using var transaction = await _dbContext.Database.BeginTransactionAsync();
			
			try
			{
				int createdCount = 0;
				int updatedCount = 0;
				
				foreach (var entity in entities)
				{
					if (!entity.Id.HasValue)
					{
						await _repository.AddAsync(entity);
						createdCount++;
					}
					else
					{
						await _repository.UpdateAsync(entity);
						updatedCount++;
					}
				}
				
				await transaction.CommitAsync();
				// A single summary event is raised only after a successful commit, so a rolled
				// back batch raises nothing. The deleted count is always 0.
				await _entityEventStore.Raise(new EntitiesChangedEvent<TEntity>(createdCount, updatedCount, 0));
				return (createdCount, updatedCount);
			}
			catch
			{
				await transaction.RollbackAsync();
				throw;
			}
		}

		/// <summary>
		/// Deletes an entity asynchronously.
		/// </summary>
		/// <param name="entity">The entity to be deleted.</param>
		/// <returns>A boolean value indicating whether the deletion was successful.</returns>
		public async Task<bool> DeleteAsync(TEntity entity)
		{
			var result = await _repository.DeleteAsync(entity);
			// The event is raised even when the repository returns false.
			await _entityEventStore.Raise(new EntityDeletedEvent<TEntity>(entity));
			return result;
		}

		/// <summary>
		/// Stores a parent's child rows as given, after the parent (a repository stores one row
		/// alone): each linked to the parent by link, the stored ones no longer listed deleted.
		/// </summary>
		protected static async Task SyncChildrenAsync<TChild>(IBaseEntityRepository<TChild> repository, IQueryable<TChild> stored, List<TChild> children, Action<TChild> link) where TChild : BaseDBEntity
		{
			var storedIds = await stored.Select(c => c.Id).ToListAsync();
			foreach (var id in storedIds.Except(children.Select(c => c.Id)))
			{
				await repository.DeleteAsync(id!.Value);
			}
			foreach (var child in children)
			{
				link(child);
				if (storedIds.Contains(child.Id)) await repository.UpdateAsync(child);
				else await repository.AddAsync(child);
			}
		}
	}
}
