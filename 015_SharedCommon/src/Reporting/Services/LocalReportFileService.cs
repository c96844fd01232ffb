/*
 * Reads report layouts from the local database through the base entity service, and adds lookups
 * by type and by id. Both lookups run untracked. When includeDeleted is true they drop the
 * context's query filters, so filtered rows come back. GetAllAsync leaves this to the repository.
 */
using Microsoft.EntityFrameworkCore;
using Reporting.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Events.Interfaces;

namespace Reporting.Services;

/// <summary>
/// The report layouts held in the local database (synced from the server); writes raise the
/// entity events like every DB service.
/// </summary>
public class LocalReportFileService : DBBaseEntityService<ReportFile>, IReportFileService
{
    public LocalReportFileService(AppDbContext dbContext, IEntityEventStore entityEventStore)
        : base(dbContext, new DBBaseEntityRepository<ReportFile>(dbContext), entityEventStore)
    {
    }

    private IQueryable<ReportFile> Query(bool includeDeleted)
    {
        // Because of AsNoTracking, the returned layouts are not attached to the context, and later
        // edits to them are not change-tracked.
        var query = _dbContext.ReportFiles.AsNoTracking();
        return includeDeleted ? query.IgnoreQueryFilters() : query;
    }

    public async Task<List<ReportFile>> GetAllAsync(bool includeDeleted)
    {
        return await _repository.GetAllAsync(null, includeDeleted);
    }

    public async Task<List<ReportFile>> GetByTypeIdAsync(string reportTypeId, bool includeDeleted = false)
    {
        // Results are ordered by Name.
        return await Query(includeDeleted).Where(r => r.ReportTypeId == reportTypeId).OrderBy(r => r.Name).ToListAsync();
    }

    public async Task<ReportFile?> FindByIdAsync(Guid? id, bool includeDeleted)
    {
        return await Query(includeDeleted).FirstOrDefaultAsync(r => r.Id == id);
    }
}
