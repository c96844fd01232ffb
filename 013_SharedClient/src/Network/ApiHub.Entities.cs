/*
 * Names each server hub method directly, by its name without the Async suffix, and passes the
 * arguments in order, so their count and order must match the server's signature. The lot,
 * report-layout and printing calls return what InvokeAsync gets back. All go through Connection,
 * which throws when InitAsync has not yet built a connection.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Shared.Common.Dtos;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Client.Network;

/// <summary>
/// The hub calls of the Api services that Service_CallAsync cannot carry: the report layouts
/// (IReportFileService is not a Shared.Interfaces service), the lots' two GetAllAsync (overloads
/// of the same name and count) and the print requests.
/// </summary>
public partial class ApiHub
{
    public Task<List<Lot>> Lot_GetAllFilteredAsync(LotFilter? filter, string[]? includes) => Connection.InvokeAsync<List<Lot>>("Lot_GetAllFiltered", filter, includes);

    public Task<List<Lot>> Lot_GetAllAsync(string[]? includes, bool includeDeleted) => Connection.InvokeAsync<List<Lot>>("Lot_GetAll", includes, includeDeleted);

    public Task<List<ReportFile>> ReportFile_GetAllAsync(bool includeDeleted) => Connection.InvokeAsync<List<ReportFile>>("ReportFile_GetAll", includeDeleted);

    public Task<List<ReportFile>> ReportFile_GetByTypeIdAsync(string reportTypeId, bool includeDeleted) => Connection.InvokeAsync<List<ReportFile>>("ReportFile_GetByTypeId", reportTypeId, includeDeleted);

    public Task<ReportFile?> ReportFile_FindByIdAsync(Guid? id, bool includeDeleted) => Connection.InvokeAsync<ReportFile?>("ReportFile_FindById", id, includeDeleted);

    public Task<ReportFile?> ReportFile_AddAsync(ReportFile reportFile) => Connection.InvokeAsync<ReportFile?>("ReportFile_Add", reportFile);

    public Task<ReportFile?> ReportFile_UpdateAsync(ReportFile reportFile) => Connection.InvokeAsync<ReportFile?>("ReportFile_Update", reportFile);

    public Task<bool> ReportFile_DeleteAsync(ReportFile reportFile) => Connection.InvokeAsync<bool>("ReportFile_Delete", reportFile);

    /// <summary>
    /// The print calls return no value; the task completes when the server's method has finished,
    /// and an error it throws comes back as a HubException.
    /// </summary>
    public Task Printing_PrintDocumentAsync(Guid documentId, string printer, string reportFileId, int numCopies) => Connection.InvokeAsync("Printing_PrintDocument", documentId, printer, reportFileId, numCopies);

    /// <summary>
    /// The layout here is a Guid?, while PrintDocument takes it as text; each type must be what the
    /// server's method expects.
    /// </summary>
    public Task Printing_PrintLabelsAsync(Guid documentId, string printer, Guid? reportFileId, int numCopies) => Connection.InvokeAsync("Printing_PrintLabels", documentId, printer, reportFileId, numCopies);

    public Task Printing_PrintPackagingLabelAsync(PackagingLabelDto packagingLabel, string printer, Guid? reportFileId, int numCopies) => Connection.InvokeAsync("Printing_PrintPackagingLabel", packagingLabel, printer, reportFileId, numCopies);
}
