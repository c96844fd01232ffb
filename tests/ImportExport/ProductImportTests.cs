/*
 * Imports a two-row product sheet through the Api-backed services connected to ApiServerFixture,
 * then reads both products back by reference. A ProductConfiguration built with the Api product,
 * type, UOM and stock-tracking-type services is registered in a fresh MappingProvider. Its
 * template is exported, filled cell by cell and saved to a stream, and ImportService reads that
 * stream.
 */
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.ImportExport;
using Shared.ImportExport.Configurations;
using Shared.ImportExport.Services;
using Tests.Api;
using Xunit;

namespace Tests.ImportExport;

/// <summary>
/// The Backoffice's product import (product index, Import) through its Api services and the stand-in server.
/// </summary>
public class ProductImportTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;

    public ProductImportTests(ApiServerFixture server) => _server = server;

    [Fact]
    public async Task A_two_row_product_sheet_imports_both_rows_with_their_type_unit_and_status()
    {
        var client = await _server.ConnectAsync();
        T Api<T>() => ActivatorUtilities.CreateInstance<T>(client);
        var products = Api<ApiProductService>();
        var mappingProvider = new MappingProvider();
        mappingProvider.RegisterMappingConfiguration(ActivatorUtilities.CreateInstance<ProductConfiguration>(client, products, Api<ApiProductTypeService>(), Api<ApiUOMService>(), Api<ApiStockTrackingTypeService>()));
        using var workbook = new XLWorkbook(new MemoryStream(await new ExportService(mappingProvider).ExportTemplateToXlsxAsync<Product>()));
        var sheet = workbook.Worksheets.First();
        int Column(string header) => sheet.Row(1).CellsUsed().First(c => c.GetString() == header).Address.ColumnNumber;
        // Each row holds the reference, name, type name, unit name and active flag, in the order
        // of the headers it is zipped with. Type and unit are given by name, not by id.
        object[][] rows = [["IMP-1", "Ovo L 12", "Ovo Embalado", "Dúzia", true], ["IMP-2", "Caixa 30", "Material de Embalamento", "Unidade", false]];
        for (var r = 0; r < rows.Length; r++)
            foreach (var (header, value) in new[] { "Referencia", "Nome", "Tipo", "Unidade", "Ativo" }.Zip(rows[r]))
                sheet.Cell(r + 2, Column(header)).Value = XLCellValue.FromObject(value);
        var stream = new MemoryStream();
        workbook.SaveAs(stream);
        stream.Position = 0;

        // Only the added count is checked; the edited count is discarded.
        var (added, _) = await new ImportService(mappingProvider).ImportFromXlsxAsync<Product>(stream);

        Assert.Equal(2, added);
        var read = new List<Product>();
        foreach (var reference in new[] { "IMP-1", "IMP-2" })
            read.Add((await Api<ApiProductService>().FindByReferenceAsync(reference, ["ProductType", "UOM", "ActivityStatus"]))!);
        // The active flag true must read back as the active status code, and false as the inactive
        // one.
        Assert.Equal(
            [("Ovo Embalado", "Dúzia", ActivityStatus.ActiveCode), ("Material de Embalamento", "Unidade", ActivityStatus.InactiveCode)],
            read.Select(p => (p.ProductType.Name, p.UOM.Name, p.ActivityStatus.Code)));
    }
}
