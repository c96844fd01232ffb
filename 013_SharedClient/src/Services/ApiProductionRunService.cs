/*
 * Production runs through the inherited entity service, plus reads of unfinished runs, saves of
 * run products and supplies, and a quantity increment by egg grader and GTIN.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services;

public class ApiProductionRunService(IApiClient apiClient, IEntityEventStore entityEventStore)
    : ApiBaseEntityService<ProductionRun>(apiClient, entityEventStore), IProductionRunService
{
    public Task<ProductionRun> FindUnfinishedByEggGraderIdAsync(Guid eggGraderId, string[] includes = null) => CallAsync<ProductionRun>(nameof(FindUnfinishedByEggGraderIdAsync), eggGraderId, includes);

    /// <summary>
    /// Casting includes to object? makes it a single argument: if CallAsync takes a params object
    /// array, a bare string[] would be taken as that array itself and its items sent separately.
    /// </summary>
    public Task<List<ProductionRun>> GetUnfinishedAsync(string[] includes = null) => CallAsync<List<ProductionRun>>(nameof(GetUnfinishedAsync), (object?)includes);

    public Task SaveProductionRunProductAsync(ProductionRunProduct productionRunProduct) => CallAsync<object?>(nameof(SaveProductionRunProductAsync), productionRunProduct);

    public Task SaveProductionRunSupplyAsync(ProductionRunSupply productionRunSupply) => CallAsync<object?>(nameof(SaveProductionRunSupplyAsync), productionRunSupply);

    public Task<ProductionRun> IncrementProductionRunProductQuantityByEggGraderIdAsync(Guid eggGraderId, string gtin) => CallAsync<ProductionRun>(nameof(IncrementProductionRunProductQuantityByEggGraderIdAsync), eggGraderId, gtin);
}
