using Microsoft.AspNetCore.SignalR;
using Reporting.Services;
using Shared.Common.Dtos;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace ApiServer;

/// <summary>
/// The hub calls Service_Call cannot carry (Shared.Client.Network.ApiHub's named calls): the
/// report layouts, answered by LocalReportFileService; the lots' two GetAllAsync; and the
/// print requests, which the stand-in only records (PrintRequests).
/// </summary>
public partial class ApiServerHub
{
    private LocalReportFileService ReportFiles => ActivatorUtilities.GetServiceOrCreateInstance<LocalReportFileService>(_services);

    public Task<List<Lot>> Lot_GetAllFiltered(LotFilter? filter, string[]? includes) => _services.GetRequiredService<ILotService>().GetAllAsync(filter, includes);

    public Task<List<Lot>> Lot_GetAll(string[]? includes, bool includeDeleted) => _services.GetRequiredService<ILotService>().GetAllAsync(includes, includeDeleted);

    public Task<List<ReportFile>> ReportFile_GetAll(bool includeDeleted) => ReportFiles.GetAllAsync(includeDeleted);

    public Task<List<ReportFile>> ReportFile_GetByTypeId(string reportTypeId, bool includeDeleted) => ReportFiles.GetByTypeIdAsync(reportTypeId, includeDeleted);

    public Task<ReportFile?> ReportFile_FindById(Guid? id, bool includeDeleted) => ReportFiles.FindByIdAsync(id, includeDeleted);

    public async Task<ReportFile?> ReportFile_Add(ReportFile reportFile)
    {
        var saved = await ReportFiles.AddAsync(reportFile);
        await Clients.Others.SendAsync("ReportFile_Created", saved);
        return saved;
    }

    public async Task<ReportFile?> ReportFile_Update(ReportFile reportFile)
    {
        var saved = await ReportFiles.UpdateAsync(reportFile);
        await Clients.Others.SendAsync("ReportFile_Updated", saved);
        return saved;
    }

    public async Task<bool> ReportFile_Delete(ReportFile reportFile)
    {
        var deleted = await ReportFiles.DeleteAsync(reportFile);
        await Clients.Others.SendAsync("ReportFile_Deleted", reportFile);
        return deleted;
    }

    public void Printing_PrintDocument(Guid documentId, string printer, string reportFileId, int numCopies) => Print("Document", documentId, reportFileId, printer, numCopies);

    public void Printing_PrintLabels(Guid documentId, string printer, Guid? reportFileId, int numCopies) => Print("Labels", documentId, reportFileId?.ToString(), printer, numCopies);

    public void Printing_PrintPackagingLabel(PackagingLabelDto packagingLabel, string printer, Guid? reportFileId, int numCopies) => Print("PackagingLabel", packagingLabel, reportFileId?.ToString(), printer, numCopies);

    private void Print(string what, object subject, string? layout, string printer, int copies)
    {
        PrintRequests.Record(PrintRequests.PathOf(_services.GetRequiredService<IConfiguration>()), new PrintRequests.Request(DateTime.Now, what, subject, layout, printer, copies));
    }
}
