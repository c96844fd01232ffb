/*
 * Forwards every IBaseEntityService member to the server through CallAsync, sending the service
 * name, the member name from nameof and the arguments in order. Reads return what the server sends
 * and raise nothing. Add, Update, SaveMany and Delete raise an entity event in the local
 * IEntityEventStore once the server call returns, and raise none when it throws. SaveAsync picks
 * Add or Update by the entity's Id.
 */
using Shared.Client.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

/// <summary>
/// The client side of DBBaseEntityService: each member runs the same member of the entity's
/// service on the server (Shared.Interfaces.I{Entity}Service) and, after a write, raises the same
/// event in this program's store, as the database service does; the server tells the other
/// programs. An Api service adds only its own members, each through CallAsync.
/// </summary>
public class ApiBaseEntityService<TEntity> : IBaseEntityService<TEntity> where TEntity : BaseDBEntity
{
    protected readonly IApiClient _apiClient;
    protected readonly IEntityEventStore _entityEventStore;
    protected readonly string _service;

    public ApiBaseEntityService(IApiClient apiClient, IEntityEventStore entityEventStore, string? service = null)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
        // By default the entity type's name, so ApiBaseEntityService<Country> calls the "Country"
        // service; a subclass can pass another.
        _service = service ?? typeof(TEntity).Name;
    }

    /// <summary>
    /// The arguments go as an object array in the order given, so they must follow the server
    /// member's parameter order, optional ones included.
    /// </summary>
    protected Task<TResult> CallAsync<TResult>(string method, params object?[] args) => _apiClient.Hub.Service_CallAsync<TResult>(_service, method, args);

    public Task<TEntity?> FindByIdAsync(Guid id, string[]? includes = null) => CallAsync<TEntity?>(nameof(FindByIdAsync), id, includes);

    public Task<List<TEntity>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null) => CallAsync<List<TEntity>>(nameof(GetByIdsAsync), ids, includes);

    public Task<List<TEntity>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false) => CallAsync<List<TEntity>>(nameof(GetUpdatedSinceAsync), dateTime, includes, includeDeleted);

    public Task<List<TEntity>> GetAllAsync(string[]? includes = null, bool includeDeleted = false) => CallAsync<List<TEntity>>(nameof(GetAllAsync), includes, includeDeleted);

    public Task<int> GetCountAsync(string? search = null) => CallAsync<int>(nameof(GetCountAsync), search);

    public Task<PaginatedResult<TEntity>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null) => CallAsync<PaginatedResult<TEntity>>(nameof(GetPaginatedAsync), pageNumber, pageSize, search, includes);

    public Task<PaginatedResult<TEntity>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null) => CallAsync<PaginatedResult<TEntity>>(nameof(GetPaginated2Async), pageNumber, pageSize, search, orderCriteria, includes);

    public Task<TEntity?> GetFirstAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null) => CallAsync<TEntity?>(nameof(GetFirstAsync), orderCriteria, includes);

    public Task<TEntity?> GetLastAsync(List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null) => CallAsync<TEntity?>(nameof(GetLastAsync), orderCriteria, includes);

    public Task<TEntity?> GetNextAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null) => CallAsync<TEntity?>(nameof(GetNextAsync), currentId, orderCriteria, includes);

    public Task<TEntity?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null, string[]? includes = null) => CallAsync<TEntity?>(nameof(GetPreviousAsync), currentId, orderCriteria, includes);

    /// <summary>
    /// Unlike the other writes, raises no event.
    /// </summary>
    public virtual Task<List<TEntity>> SyncManyAsync(List<TEntity> entities) => CallAsync<List<TEntity>>(nameof(SyncManyAsync), entities);

    public virtual async Task<TEntity?> AddAsync(TEntity entity)
    {
        var result = await CallAsync<TEntity?>(nameof(AddAsync), entity);
        // The event carries the server's copy when there is one and otherwise the entity sent,
        // while the method still returns the server's result, null included.
        await _entityEventStore.Raise(new EntityCreatedEvent<TEntity>(result ?? entity));
        return result;
    }

    public virtual async Task<TEntity?> UpdateAsync(TEntity entity)
    {
        var result = await CallAsync<TEntity?>(nameof(UpdateAsync), entity);
        await _entityEventStore.Raise(new EntityUpdatedEvent<TEntity>(result ?? entity));
        return result;
    }

    public virtual async Task<TEntity?> SaveAsync(TEntity entity)
    {
        // An entity with no Id is new and goes to AddAsync; any Id goes to UpdateAsync. Both are
        // virtual, so an override in a subclass is the one run.
        return entity.Id.HasValue ? await UpdateAsync(entity) : await AddAsync(entity);
    }

    public async Task<(int created, int updated)> SaveManyAsync(List<TEntity> entities)
    {
        var result = await CallAsync<(int created, int updated)>(nameof(SaveManyAsync), entities);
        // Carries the two counts the server returned, for example 3 created and 2 updated.
        await _entityEventStore.Raise(new EntitiesChangedEvent<TEntity>(result.created, result.updated, 0));
        return result;
    }

    public async Task<bool> DeleteAsync(TEntity entity)
    {
        var result = await CallAsync<bool>(nameof(DeleteAsync), entity);
        // Raised with the entity passed in, whatever bool the server returns.
        await _entityEventStore.Raise(new EntityDeletedEvent<TEntity>(entity));
        return result;
    }
}
