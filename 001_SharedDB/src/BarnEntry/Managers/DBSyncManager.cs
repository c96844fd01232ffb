using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace BarnEntry.Managers;

/// <summary>
/// Keeps the terminal's local database in step with the server. Each Sync* asks the server, through
/// its Api service, for the rows of one table changed after the newest row held here (deleted rows
/// included) and stores them as received through the database service's SyncManyAsync, which keeps
/// the server's timestamps. Both ends go through the generic bases (ApiBaseEntityService,
/// DBBaseEntityService over DBBaseEntityRepository), so every table is read and written the same
/// plain way, without the includes or filters of its own services. One sync runs at a time, so a
/// pushed callback and SyncAll never store the same row twice.
/// </summary>
public class DBSyncManager
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IApiClient _apiClient;
    private readonly IEntityEventStore _entityEventStore;
    private readonly ILogger<DBSyncManager> _logger;
    private readonly SemaphoreSlim _syncLock = new(1, 1);

    public DBSyncManager(IServiceProvider serviceProvider, IApiClient apiClient, IEntityEventStore entityEventStore, ILogger<DBSyncManager> logger)
    {
        _serviceProvider = serviceProvider;
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
        _logger = logger;
    }

    /// <summary>
    /// Every table the callbacks re-sync, referenced tables before the ones that point at them;
    /// countries, egg graders and pack specs have no callback of their own but are referenced by
    /// companies and locations, terminals and pack spec products. A table that fails is logged and
    /// the others still sync, so the terminal starts with all the server could give. Last, the
    /// documents saved here that the server lacks go up.
    /// </summary>
    public async Task SyncAll()
    {
        Func<Task>[] syncs =
        [
            Sync<Country>, SyncCompany, SyncUOMs, SyncSeries, SyncLocationTypes, SyncLocations, Sync<EggGrader>,
            SyncHandlingUnitTypes, Sync<PackSpec>, SyncReportFiles, SyncProducts, SyncProductHandlingUnitTypeMappings,
            SyncPackSpecProducts, SyncUsers, SyncEmployees, SyncVehicles, SyncDrivers, SyncTerminalTemplates,
            SyncTerminalTemplateScreens, SyncTerminals, SyncDocuments,
        ];
        foreach (var sync in syncs)
        {
            try
            {
                await sync();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Sincronização falhou: {Sync}", sync.Method);
            }
        }
    }

    /// <summary>
    /// The company service has no change list: the one company record is re-read whole.
    /// </summary>
    public Task SyncCompany() => Sync<Company>(async _ =>
        await new ApiCompanyService(_apiClient).GetAsync() is { } company ? [company] : []);

    public Task SyncDrivers() => Sync<Driver>();
    public Task SyncEmployees() => Sync<Employee>();
    public Task SyncVehicles() => Sync<Vehicle>();
    public Task SyncHandlingUnitTypes() => Sync<HandlingUnitType>();
    public Task SyncLocationTypes() => Sync<LocationType>();
    public Task SyncLocations() => Sync<Location>();
    public Task SyncProducts() => Sync<Product>();
    public Task SyncProductHandlingUnitTypeMappings() => Sync<ProductHandlingUnitTypeMapping>();
    public Task SyncPackSpecProducts() => Sync<PackSpecProduct>();
    /// <summary>
    /// Report layouts travel through their own hub calls (IReportFileService is not a
    /// Shared.Interfaces service), which have no change list: the ones changed here are picked
    /// from the whole set.
    /// </summary>
    public Task SyncReportFiles() => Sync<ReportFile>(async since =>
        (await new ApiReportFileService(_apiClient, _entityEventStore).GetAllAsync(true)).Where(r => r.UpdatedAt > since).ToList());
    public Task SyncSeries() => Sync<Series>();
    public Task SyncTerminals() => Sync<Terminal>();
    public Task SyncTerminalTemplates() => Sync<TerminalTemplate>();
    public Task SyncUOMs() => Sync<UOM>();
    public Task SyncUsers() => Sync<User>();

    /// <summary>
    /// The server has no service of its own for template screens: they come with their templates,
    /// as the whole set, and the local rows the set no longer holds are marked deleted.
    /// </summary>
    public async Task SyncTerminalTemplateScreens()
    {
        await Locked(async () =>
        {
            var templates = await new ApiBaseEntityService<TerminalTemplate>(_apiClient, _entityEventStore)
                .GetAllAsync([nameof(TerminalTemplate.TerminalTemplateScreens)]);
            var screens = templates.SelectMany(t => t.TerminalTemplateScreens ?? []).ToList();
            screens.ForEach(s => s.TerminalScreen = null!);

            using var scope = _serviceProvider.CreateScope();
            await new DBBaseEntityRepository<TerminalTemplateScreen>(scope.ServiceProvider.GetRequiredService<AppDbContext>()).SyncAllAsync(screens);
        });
    }

    /// <summary>
    /// Sends the local documents that the server lacks or holds older: those saved without a
    /// connection or whose send failed.
    /// </summary>
    public async Task SyncDocuments()
    {
        using var scope = _serviceProvider.CreateScope();
        var local = await scope.ServiceProvider.GetRequiredKeyedService<IDocumentService>("DB").GetAllAsync();
        if (local.Count == 0) return;

        var onServer = (await new ApiDocumentService(_apiClient, _entityEventStore).GetByIdsAsync(local.Select(d => d.Id!.Value)))
            .ToDictionary(d => d.Id!.Value, d => d.UpdatedAt);
        foreach (var document in local.Where(d => !onServer.TryGetValue(d.Id!.Value, out var updatedAt) || updatedAt < d.UpdatedAt))
        {
            await TrySyncDocument(document.Id!.Value);
        }
    }

    /// <summary>
    /// Sends one local document, with its lines, allocations and packaging allocations, to the
    /// server, which stores it unless it already holds the same or a newer copy. The lots and
    /// handling units of its series that the server lacks (those its allocations point at were
    /// created here) go first. True when the server answered; false when there is no connection
    /// or the call failed.
    /// </summary>
    public async Task<bool> TrySyncDocument(Guid documentId)
    {
        if (!_apiClient.IsConnected) return false;

        try
        {
            using var scope = _serviceProvider.CreateScope();
            var document = await scope.ServiceProvider.GetRequiredKeyedService<IDocumentService>("DB").FindByIdAsync(documentId,
            [
                nameof(Document.DocumentLines),
                $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}",
                nameof(Document.PackagingMaterialAllocations),
            ]);
            if (document == null) return false;

            var serverLots = new ApiLotService(_apiClient, _entityEventStore);
            var lotFilter = new LotFilter { SeriesId = document.SeriesId };
            var lotsSince = await serverLots.GetLastUpdatedAtAsync(lotFilter, true) ?? DateTime.MinValue;
            var lots = await scope.ServiceProvider.GetRequiredService<ILotService>().GetUpdatedSinceAsync(lotsSince, lotFilter, null, true);
            if (lots.Count > 0) await serverLots.SyncManyAsync(lots);

            var serverHandlingUnits = new ApiHandlingUnitService(_apiClient, _entityEventStore);
            var handlingUnitFilter = new HandlingUnitFilter { SeriesId = document.SeriesId };
            var handlingUnitsSince = await serverHandlingUnits.GetLastUpdatedAtAsync(handlingUnitFilter, true) ?? DateTime.MinValue;
            var handlingUnits = await scope.ServiceProvider.GetRequiredService<IHandlingUnitService>().GetUpdatedSinceAsync(handlingUnitsSince, handlingUnitFilter, null, true);
            if (handlingUnits.Count > 0) await serverHandlingUnits.SyncManyAsync(handlingUnits);

            var synced = await scope.ServiceProvider.GetRequiredKeyedService<IDocumentService>("Api").SyncManyAsync([document]);
            return synced.Count == 1;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Sincronização do documento {DocumentId} falhou", documentId);
            return false;
        }
    }

    private Task Sync<TEntity>() where TEntity : BaseDBEntity
    {
        return Sync<TEntity>(since => new ApiBaseEntityService<TEntity>(_apiClient, _entityEventStore).GetUpdatedSinceAsync(since, includeDeleted: true));
    }

    private Task Sync<TEntity>(Func<DateTime, Task<List<TEntity>>> changedSince) where TEntity : BaseDBEntity
    {
        return Locked(async () =>
        {
            using var scope = _serviceProvider.CreateScope();
            var dbContext = scope.ServiceProvider.GetRequiredService<AppDbContext>();
            var repository = new DBBaseEntityRepository<TEntity>(dbContext);
            var since = await repository.GetLastUpdatedAt() ?? DateTime.MinValue;

            var changed = await changedSince(since);
            if (changed.Count == 0) return;

            var local = new DBBaseEntityService<TEntity>(dbContext, repository, _entityEventStore);
            await local.SyncManyAsync(changed);
        });
    }

    private async Task Locked(Func<Task> sync)
    {
        await _syncLock.WaitAsync();
        try
        {
            await sync();
        }
        finally
        {
            _syncLock.Release();
        }
    }
}
