/*
 * Round-trips customers through Excel. ExportService writes an xlsx file, the test edits it with
 * ClosedXML, and ImportService reads it back into the database. ImportExportHost wires the DB
 * services, the Customer and Product mapping configurations and both services onto one temp SQLite
 * file, then migrates it. Each test gets its own host, created as a field and disposed with the
 * test class instance. Edit changes the first worksheet of the exported bytes and returns the
 * saved stream. Column finds a column by its header text, so the tests do not depend on column
 * order.
 */
using ClosedXML.Excel;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.ImportExport;
using Shared.ImportExport.Configurations;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Xunit;

namespace Tests.ImportExport;

/// <summary>
/// A migrated SQLite file behind the DB services, with the configurations, MappingProvider and
/// Export/ImportService registered as the Backoffice's ServiceConfiguration does.
/// </summary>
public sealed class ImportExportHost : IDisposable
{
    private readonly string _path = Path.Combine(Path.GetTempPath(), "io-" + Guid.NewGuid().ToString("N") + ".db");
    public ServiceProvider Provider { get; }

    public ImportExportHost()
    {
        var services = new ServiceCollection();
        services.AddDbContext<AppDbContext>(o => o.UseSqlite($"Data Source=\"{_path}\"", b => b.MigrationsAssembly("Migrations.Sqlite")));
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        services.AddTransient<ICountryService, DBCountryService>();
        services.AddTransient<ICountryRepository, DBCountryRepository>();
        services.AddTransient<ICustomerService, DBCustomerService>();
        services.AddTransient<ICustomerRepository, DBCustomerRepository>();
        services.AddTransient<ICustomerShippingAddressRepository, DBCustomerShippingAddressRepository>();
        services.AddTransient<IProductService, DBProductService>();
        services.AddTransient<IProductRepository, DBProductRepository>();
        services.AddTransient<IProductTypeService, DBProductTypeService>();
        services.AddTransient<IProductTypeRepository, DBProductTypeRepository>();
        services.AddTransient<IUOMService, DBUOMService>();
        services.AddTransient<IUOMRepository, DBUOMRepository>();
        services.AddTransient<IStockTrackingTypeService, DBStockTrackingTypeService>();
        services.AddTransient<IStockTrackingTypeRepository, DBStockTrackingTypeRepository>();

        services.AddTransient<CustomerConfiguration>();
        services.AddTransient<ProductConfiguration>();
        // MappingProvider is a singleton built from configurations that DI creates, so the
        // configurations get their services from this same provider.
        services.AddSingleton<MappingProvider>(provider =>
        {
            var mappingProvider = new MappingProvider();
            mappingProvider.RegisterMappingConfiguration<Customer>(provider.GetRequiredService<CustomerConfiguration>());
            mappingProvider.RegisterMappingConfiguration<Product>(provider.GetRequiredService<ProductConfiguration>());
            return mappingProvider;
        });
        services.AddTransient<ExportService>();
        services.AddTransient<ImportService>();
        Provider = services.BuildServiceProvider();
        // Applies every migration in one call. The first test relies on a PT country already being
        // present afterwards.
        Db.Database.Migrate();
    }

    /// <summary>
    /// Each read opens a new scope and so a new context, which lets the tests read fresh data after
    /// the import has saved through other contexts.
    /// </summary>
    public AppDbContext Db => Provider.CreateScope().ServiceProvider.GetRequiredService<AppDbContext>();

    public void Dispose()
    {
        Provider.Dispose();
        SqliteConnection.ClearAllPools();
        File.Delete(_path);
    }
}

public class ImportExportTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test works on its own database
    /// file.
    /// </summary>
    private readonly ImportExportHost _host = new();

    public void Dispose() => _host.Dispose();

    private static MemoryStream Edit(byte[] xlsx, Action<IXLWorksheet> edit)
    {
        using var workbook = new XLWorkbook(new MemoryStream(xlsx));
        edit(workbook.Worksheets.First());
        var stream = new MemoryStream();
        workbook.SaveAs(stream);
        // Rewinds the stream so the importer reads it from the start.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// Matches the exact header text in row 1. First throws if no header matches.
    /// </summary>
    private static int Column(IXLWorksheet sheet, string header) =>
        sheet.Row(1).CellsUsed().First(c => c.GetString() == header).Address.ColumnNumber;

    [Fact]
    public async Task ExportedCustomersImportBackUpdatingTheEditedOneByCodeAndAddingTheNewOne()
    {
        var db = _host.Db;
        var portugal = await db.Countries.SingleAsync(c => c.Iso2 == "PT");
        db.AddRange(
            new Customer { Id = Guid.NewGuid(), Code = "C001", VatNumber = "500000001", Name = "Mercearia Antiga", CountryId = portugal.Id, Active = true },
            new Customer { Id = Guid.NewGuid(), Code = "C002", VatNumber = "500000002", Name = "Padaria Central", CountryId = portugal.Id, Active = true });
        await db.SaveChangesAsync();

        var xlsx = await _host.Provider.GetRequiredService<ExportService>().ExportAllToXlsxAsync<Customer>();
        using var sheet = Edit(xlsx, ws =>
        {
            // Finds C001's row by its code rather than assuming the order of the export.
            var row = ws.Column(Column(ws, "Codigo")).CellsUsed().First(c => c.GetString() == "C001").Address.RowNumber;
            ws.Cell(row, Column(ws, "Nome")).Value = "Mercearia Nova";
            // Row 4 is the first empty row after the header and the two exported customers, so
            // filling it adds a new customer.
            ws.Cell(4, Column(ws, "Codigo")).Value = "C003";
            ws.Cell(4, Column(ws, "NIF")).Value = "500000003";
            ws.Cell(4, Column(ws, "Nome")).Value = "Talho do Bairro";
            // The lower-case "pt" is deliberate, because the assertions expect it to resolve to
            // the PT country's id.
            ws.Cell(4, Column(ws, "Pais")).Value = "pt";
            ws.Cell(4, Column(ws, "Ativo")).Value = true;
        });

        var (added, edited) = await _host.Provider.GetRequiredService<ImportService>().ImportFromXlsxAsync<Customer>(sheet);

        // Both exported rows count as edited, including the untouched C002, and only the C003 row
        // counts as added.
        Assert.Equal((1, 2), (added, edited));
        var customers = await _host.Db.Customers.OrderBy(c => c.Code).ToListAsync();
        Assert.Equal(["C001", "C002", "C003"], customers.Select(c => c.Code));
        Assert.Equal("Mercearia Nova", customers[0].Name);
        Assert.Equal("Padaria Central", customers[1].Name);
        Assert.Equal(portugal.Id, customers[2].CountryId);
        Assert.True(customers[2].Active);
    }

    [Fact]
    public async Task UnreadableRowStopsTheImportBeforeAnythingIsSaved()
    {
        var db = _host.Db;
        db.Add(new Country { Id = Guid.NewGuid(), Name = "Portugal", Iso2 = "PT" });
        await db.SaveChangesAsync();
        var template = await _host.Provider.GetRequiredService<ExportService>().ExportTemplateToXlsxAsync<Customer>();
        using var sheet = Edit(template, ws =>
        {
            ws.Cell(2, Column(ws, "Codigo")).Value = "C010";
            ws.Cell(2, Column(ws, "NIF")).Value = "500000010";
            ws.Cell(2, Column(ws, "Pais")).Value = "PT";
            ws.Cell(3, Column(ws, "Codigo")).Value = "C011";
            ws.Cell(3, Column(ws, "NIF")).Value = "500000011";
            ws.Cell(3, Column(ws, "Pais")).Value = "PT";
            // "talvez" is not a boolean, so the Ativo cell of the second row cannot be read.
            ws.Cell(3, Column(ws, "Ativo")).Value = "talvez";
        });

        var error = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            _host.Provider.GetRequiredService<ImportService>().ImportFromXlsxAsync<Customer>(sheet));

        // The message names the entity property Active, not the sheet header. The empty table
        // shows that the valid first row was not saved either.
        Assert.Contains("'Active'", error.Message);
        Assert.Empty(await _host.Db.Customers.ToListAsync());
    }

    [Fact]
    public async Task BlankHeaderCellBetweenColumnsDoesNotShiftTheLaterColumns()
    {
        var template = await _host.Provider.GetRequiredService<ExportService>().ExportTemplateToXlsxAsync<Customer>();
        using var sheet = Edit(template, ws =>
        {
            // Inserts an empty column before Nome, which leaves a gap in the header row. The
            // import must still find Nome and Pais at their new positions.
            ws.Column(Column(ws, "Nome")).InsertColumnsBefore(1);
            ws.Cell(2, Column(ws, "Codigo")).Value = "C020";
            ws.Cell(2, Column(ws, "NIF")).Value = "500000020";
            ws.Cell(2, Column(ws, "Nome")).Value = "Quinta do Vale";
            ws.Cell(2, Column(ws, "Pais")).Value = "PT";
        });

        await _host.Provider.GetRequiredService<ImportService>().ImportFromXlsxAsync<Customer>(sheet);

        Assert.Equal("Quinta do Vale", (await _host.Db.Customers.SingleAsync(c => c.Code == "C020")).Name);
    }
}
