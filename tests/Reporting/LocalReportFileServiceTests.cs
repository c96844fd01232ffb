using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Reporting.Interfaces;
using Reporting.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Xunit;

namespace Tests.Reporting;

public class LocalReportFileServiceTests
{
    [Fact]
    public async Task ReturnsTheLayoutsOfOneReportType()
    {
        // Registered as BarnEntry's ServiceConfiguration does, over a kept-open in-memory database.
        using var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        var services = new ServiceCollection();
        services.AddDbContext<AppDbContext>(o => o.UseSqlite(connection, b => b.MigrationsAssembly("Migrations.Sqlite")));
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        services.AddTransient<IReportFileService, LocalReportFileService>();
        using var provider = services.BuildServiceProvider();
        provider.GetRequiredService<AppDbContext>().Database.Migrate();

        var reportFiles = provider.GetRequiredService<IReportFileService>();
        await reportFiles.AddAsync(new ReportFile { Name = "Guia A4", ReportTypeId = "documents", Content = [1, 2] });
        await reportFiles.AddAsync(new ReportFile { Name = "Etiqueta 100x150", ReportTypeId = "palletLabels", Content = [3] });
        var removed = await reportFiles.AddAsync(new ReportFile { Name = "Guia antiga", ReportTypeId = "documents", Content = [4] });
        await reportFiles.DeleteAsync(removed!);

        var documents = await reportFiles.GetByTypeIdAsync("documents");

        var layout = Assert.Single(documents);
        Assert.Equal("Guia A4", layout.Name);
        Assert.Equal([1, 2], layout.Content);
        Assert.Equal(2, (await reportFiles.GetByTypeIdAsync("documents", true)).Count);
    }
}
