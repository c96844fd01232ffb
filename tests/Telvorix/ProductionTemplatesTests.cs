/*
 * Checks that refreshing the production screen's product templates, after the grader link has read
 * a renamed template, leaves a single grader product that carries the new name. The test first
 * stores a grader and its product "7" through the API services. It then runs the link once over a
 * temporary folder whose product list has the new name. Next it builds the view model by
 * reflection, sets the private fields its refresh reads and invokes the refresh. Finally it reads
 * the grader's products back through a second connection.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Services;
using Shared.Common.Models;
using Shared.Data.Entities;
using Telvorix.OmniaLink.Services;
using Tests.Api;
using Tests.TerminalScreens;
using Xunit;

namespace Tests.TelvorixLink;

/// <summary>
/// The production screen's RefreshProductTemplates (ProductionRunViewModel, Shared.Client.Wpf) on the grader link's
/// state, saving through ApiEggGraderProductService to the stand-in server. The view model's assembly is
/// net10.0-windows and WPF does not run here, so it is loaded by path, made without its constructor (which builds
/// WPF views), and given the services and state that constructor and the link give it.
/// </summary>
public class ProductionTemplatesTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;

    public ProductionTemplatesTests(ApiServerFixture server) => _server = server;

    [Fact]
    public async Task A_template_renamed_on_the_grader_leaves_one_grader_product_with_the_new_name()
    {
        var client = await _server.ConnectAsync();
        var graderProducts = ActivatorUtilities.CreateInstance<ApiEggGraderProductService>(client);
        var grader = await ActivatorUtilities.CreateInstance<ApiEggGraderService>(client).SaveAsync(new EggGrader
        {
            Code = "G22", Name = "Classificadora", EggGraderTypeId = new Guid("FEA8F5CC-C27B-4EA9-8A86-68D7ED0812E9"), LocationId = Location.ProductionId
        });
        await graderProducts.SaveAsync(new EggGraderProduct { EggGraderId = grader!.Id, Code = "7", Name = "Caixa L" });
        var folder = Directory.CreateTempSubdirectory("telvorix").FullName;
        var productList = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Telvorix", "Folder", "ProductList.xml"));
        // The copied product list differs from the test data file only in this one template name.
        File.WriteAllText(Path.Combine(folder, "ProductList.xml"), productList.Replace("<Name>Caixa L</Name>", "<Name>Caixa L Extra</Name>"));
        var link = new TelvorixOmniClient(folder, 1);
        // The link is started and stopped once, before its folder is deleted. Only its
        // TelvorixState is used after this point.
        link.Start();
        link.Stop();
        Directory.Delete(folder, true);

        var type = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "Shared.Client.Wpf.dll")).GetType("Shared.Client.Wpf.ViewModels.ProductionRunViewModel", true)!;
        // GetUninitializedObject runs no constructor and no field initializer. Every field the
        // refresh reads has to be set by hand below, and any field left out stays null.
        var screen = RuntimeHelpers.GetUninitializedObject(type);
        void Set(string field, object value) => type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(screen, value);
        Set("_eggGraderProductService", graderProducts);
        Set("_uiThreadHelper", new InlineThread());
        Set("productionRunModel", new ProductionRunModel { EggGrader = grader });
        Set("eggGraderProducts", new ObservableCollection<EggGraderProduct>());
        Set("telvorixState", link.TelvorixStateManager.TelvorixState);
        // The refresh is private and returns a Task. Awaiting the cast result makes the test wait
        // for the save and surfaces any exception the refresh throws.
        await (Task)type.GetMethod("RefreshProductTemplates", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(screen, null)!;

        // A new connection reads what the server holds, rather than anything the screen's own
        // service instance may have cached.
        var stored = await ActivatorUtilities.CreateInstance<ApiEggGraderProductService>(await _server.ConnectAsync()).GetByEggGraderIdAsync(grader.Id!.Value);
        // Assert.Single fails if the refresh added a second product beside the renamed one, as
        // well as if the name was not updated.
        Assert.Equal(("7", "Caixa L Extra"), (Assert.Single(stored).Code, Assert.Single(stored).Name));
    }
}
