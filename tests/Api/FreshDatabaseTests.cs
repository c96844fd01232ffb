/*
 * Exercises the Api client services against the freshly seeded database of the shared
 * ApiServerFixture. Each test connects a client provider through ConnectAsync and resolves a
 * service from it, either through the fixture's Service helper or through GetRequiredService. It
 * then writes through that service and reads the result back. The assertions rely on seeded rows:
 * a terminal type coded "fixed" and named "Fixo", 27 countries including Portugal with a fixed id,
 * and an admin user "sa". The class fixture is shared by the whole class, so each test writes rows
 * under its own codes.
 */
using Microsoft.Extensions.DependencyInjection;
using Reporting.Interfaces;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.Interfaces;
using Xunit;
using static Tests.Api.ApiServerFixture;

namespace Tests.Api;

/// <summary>
/// The Backoffice's Api services on the stand-in server's fresh database.
/// </summary>
public class FreshDatabaseTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;

    public FreshDatabaseTests(ApiServerFixture server) => _server = server;

    [Fact]
    public async Task Terminal_of_a_seeded_type_with_a_printer_is_saved_and_read_back()
    {
        var client = await _server.ConnectAsync();
        // Single throws unless exactly one seeded terminal type has the code "fixed", so the test
        // fails at once if the seed changes.
        var fixedType = (await Service<ApiTerminalTypeService>(client).GetAllAsync()).Single(t => t.Code == "fixed");
        var terminals = Service<ApiTerminalService>(client);
        var terminal = await terminals.SaveAsync(new Terminal { Code = "T20", Name = "Balcão", Active = true, DocumentNumCopies = 1, TerminalTypeId = fixedType.Id });
        // The printer is saved through its own service and points at the id returned by the
        // terminal save, so the terminal must be stored first.
        await Service<ApiTerminalPrinterService>(client).SaveAsync(new TerminalPrinter { TerminalId = terminal!.Id, Name = "CITIZEN CT-S310II" });

        // The asserts below read both navigations, so both are named as includes on the read.
        var read = await terminals.FindByIdAsync(terminal.Id!.Value, [nameof(Terminal.TerminalType), nameof(Terminal.TerminalPrinters)]);

        Assert.Equal("Fixo", read!.TerminalType.Name);
        Assert.Equal("CITIZEN CT-S310II", Assert.Single(read.TerminalPrinters).Name);
    }

    [Fact]
    public async Task New_customer_defaults_to_Portugal_and_one_of_another_EU_country_is_saved()
    {
        var client = await _server.ConnectAsync();
        var countries = await Service<ApiCountryService>(client).GetAllAsync();
        var customers = client.GetRequiredService<ICustomerService>();
        // Setting Country to Portugal through the model fills CountryId, which is captured before
        // the model is switched to Spain.
        var model = new CustomerModel { Country = countries.First(x => x.Iso2 == "PT"), Code = "C20", Name = "Huevos del Sur", Active = true };
        var defaultCountryId = model.CountryId;
        model.Country = countries.First(x => x.Iso2 == "ES");
        var customer = model.GetCustomer();
        // Clearing the navigation leaves only CountryId on the entity, so the save must store the
        // country by its id, and the include on the read brings back the Spanish name.
        customer.Country = null;

        var saved = await customers.SaveAsync(customer);
        var read = await customers.FindByIdAsync(saved!.Id!.Value, [nameof(Customer.Country)]);

        Assert.Equal(Guid.Parse("7591267a-93b2-4424-bd20-641e550afdd4"), defaultCountryId);
        Assert.Equal(27, countries.Count);
        Assert.Equal("Espanha", read!.Country.Name);
    }

    [Fact]
    public async Task Layout_with_no_content_is_added_from_the_report_screen_and_listed()
    {
        IReportFileService reportFiles = Service<ApiReportFileService>(await _server.ConnectAsync());

        // Content is left unset; the listing is narrowed to the same report type and must hold
        // this name with a null Content.
        await reportFiles.AddAsync(new ReportFile { Name = "Guia em branco", ReportTypeId = "documents" });

        var listed = (await reportFiles.GetAllAsync(false)).Where(r => r.ReportTypeId == "documents");
        Assert.Contains(listed, r => r.Name == "Guia em branco" && r.Content == null);
    }

    [Fact]
    public async Task Seeded_admin_logs_in_with_the_password_given_to_the_stand_in()
    {
        var auth = (await _server.ConnectAsync()).GetRequiredService<IAuthService>();

        // Login yields null for a failed login, so the null-conditional makes a failed login
        // compare "Administrador" with null; the wrong password must give null.
        Assert.Equal("Administrador", (await auth.Login("sa", ApiServerFixture.AdminPassword))?.User.Name);
        Assert.Null(await auth.Login("sa", "errada"));
    }
}
