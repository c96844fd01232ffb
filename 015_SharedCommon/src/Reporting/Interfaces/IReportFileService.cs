using Shared.Data.Entities;

namespace Reporting.Interfaces;

/// <summary>
/// The stored report layouts; ReportTypeId is documents, palletLabels or packagingLabels. The flag
/// of the reads also returns soft-deleted rows.
/// </summary>
public interface IReportFileService
{
    Task<List<ReportFile>> GetAllAsync(bool includeDeleted);
    Task<List<ReportFile>> GetByTypeIdAsync(string reportTypeId, bool includeDeleted = false);
    Task<ReportFile?> FindByIdAsync(Guid? id, bool includeDeleted);
    Task<ReportFile?> AddAsync(ReportFile reportFile);
    Task<ReportFile?> UpdateAsync(ReportFile reportFile);
    Task<bool> DeleteAsync(ReportFile reportFile);
}
