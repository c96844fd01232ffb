using Reporting.Interfaces;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Shared.Client.Services;

/// <summary>
/// The server's report layouts. IReportFileService is not one of the base entity services (its
/// reads take other arguments), so each member has its own hub call; a write raises the same
/// event here as the database service does.
/// </summary>
public class ApiReportFileService(IApiClient apiClient, IEntityEventStore entityEventStore) : IReportFileService
{
    public Task<List<ReportFile>> GetAllAsync(bool includeDeleted) => apiClient.Hub.ReportFile_GetAllAsync(includeDeleted);

    public Task<List<ReportFile>> GetByTypeIdAsync(string reportTypeId, bool includeDeleted = false) => apiClient.Hub.ReportFile_GetByTypeIdAsync(reportTypeId, includeDeleted);

    public Task<ReportFile?> FindByIdAsync(Guid? id, bool includeDeleted) => apiClient.Hub.ReportFile_FindByIdAsync(id, includeDeleted);

    public async Task<ReportFile?> AddAsync(ReportFile reportFile)
    {
        var result = await apiClient.Hub.ReportFile_AddAsync(reportFile);
        await entityEventStore.Raise(new EntityCreatedEvent<ReportFile>(result ?? reportFile));
        return result;
    }

    public async Task<ReportFile?> UpdateAsync(ReportFile reportFile)
    {
        var result = await apiClient.Hub.ReportFile_UpdateAsync(reportFile);
        await entityEventStore.Raise(new EntityUpdatedEvent<ReportFile>(result ?? reportFile));
        return result;
    }

    public async Task<bool> DeleteAsync(ReportFile reportFile)
    {
        var result = await apiClient.Hub.ReportFile_DeleteAsync(reportFile);
        await entityEventStore.Raise(new EntityDeletedEvent<ReportFile>(reportFile));
        return result;
    }
}
