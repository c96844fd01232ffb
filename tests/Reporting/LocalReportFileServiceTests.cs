/*
 * Checks LocalReportFileService over a ServiceDatabase. Three layouts are added and one of them is
 * deleted, and GetByTypeIdAsync must return only the remaining layout of the requested type.
 */
using Reporting.Interfaces;
using Reporting.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Tests.Services;
using Xunit;

namespace Tests.Reporting;

public class LocalReportFileServiceTests : IDisposable
{
    private readonly ServiceDatabase _database = new();

    public void Dispose() => _database.Dispose();

    [Fact]
    public async Task ReturnsTheLayoutsOfOneReportType()
    {
        // Built on the context and events store as BarnEntry's ServiceConfiguration registers it.
        IReportFileService reportFiles = new LocalReportFileService(_database.Get<AppDbContext>(), _database.Get<IEntityEventStore>());
        await reportFiles.AddAsync(new ReportFile { Name = "Guia A4", ReportTypeId = "documents", Content = [1, 2] });
        await reportFiles.AddAsync(new ReportFile { Name = "Etiqueta 100x150", ReportTypeId = "palletLabels", Content = [3] });
        // This layout shares the documents type, so deleting it tests that the default query hides
        // deleted rows.
        var removed = await reportFiles.AddAsync(new ReportFile { Name = "Guia antiga", ReportTypeId = "documents", Content = [4] });
        await reportFiles.DeleteAsync(removed!);

        var documents = await reportFiles.GetByTypeIdAsync("documents");

        var layout = Assert.Single(documents);
        Assert.Equal("Guia A4", layout.Name);
        Assert.Equal([1, 2], layout.Content);
        // Passing true brings the deleted layout back, giving two rows for documents.
        Assert.Equal(2, (await reportFiles.GetByTypeIdAsync("documents", true)).Count);
    }
}
