using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Xunit;

namespace Tests.Api;

public class ApiServicesTests : IClassFixture<ApiServerFixture>
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    private readonly ApiServerFixture _server;

    public ApiServicesTests(ApiServerFixture server) => _server = server;

    [Fact]
    public async Task Login_by_pin_and_by_user_name_and_password_through_ApiAuthService()
    {
        var client = await _server.ConnectAsync();
        var users = client.GetRequiredService<ApiUserService>();
        var name = "op" + Guid.NewGuid().ToString("N")[..8];
        await users.SaveAsync(new User { Username = name, Name = "Operador", Password = BCrypt.Net.BCrypt.HashPassword("segredo"), PinCode = "7391" });
        var auth = client.GetRequiredService<IAuthService>();

        Assert.Equal(name, (await auth.LoginWithPinCode("7391"))?.User.Username);
        Assert.Equal(name, (await auth.Login(name, "segredo"))?.User.Username);
        Assert.Null(await auth.Login(name, "errada"));
        Assert.True(await users.PinCodeExistsAsync("7391", null));
    }

    [Fact]
    public async Task Saved_customer_reads_back_and_the_other_client_hears_it_created()
    {
        var other = await _server.ConnectAsync();
        var created = new TaskCompletionSource<Customer>();
        other.GetRequiredService<IEntityEventStore>().RegisterHandler<EntityCreatedEvent<Customer>>(e => created.TrySetResult(e.Entity));
        var customers = (await _server.ConnectAsync()).GetRequiredService<ICustomerService>();

        var saved = await customers.SaveAsync(new Customer { Code = "C900", Name = "Ovos do Norte", Active = true });
        var read = await customers.FindByIdAsync(saved!.Id!.Value);

        Assert.Equal("Ovos do Norte", read?.Name);
        Assert.Equal(saved.Id, (await created.Task.WaitAsync(Timeout)).Id);
    }

    [Fact]
    public async Task Stock_levels_come_back_through_InventoryService_after_a_document_moves_stock()
    {
        var stockAdjustment = Guid.Parse("494C21E5-A289-430D-9C6B-CC152906FE3D");
        var finished = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC");
        var unit = Guid.Parse("4f36f3fe-f2b6-4e92-8e3f-cce7c21c05d1");
        using (var scope = _server.ServerServices.CreateScope())
        {
            var server = scope.ServiceProvider;
            var warehouse = await server.GetRequiredService<ILocationService>().SaveAsync(new Location { Code = "A1", Name = "Armazém 1", TypeId = LocationType.WarehouseId, Active = true });
            var product = await server.GetRequiredService<IProductService>().SaveAsync(new Product
            {
                Reference = "OV-M", Name = "Ovos M", UOMId = unit, ProductTypeId = ProductType.GradedEggId, ActivityStatusId = ActivityStatus.ActiveId, StockTrackingTypeId = Guid.Parse("B850AB42-E99C-4A5B-B5A5-6B9D330D085B")
            });
            var series = await server.GetRequiredService<ISeriesService>().SaveAsync(new Series { Code = "S1", Name = "Série 1", Active = true });
            var allocation = new DocumentLineAllocation { ProductId = product!.Id, UOMId = unit, Quantity = 12, DestinationLocationId = warehouse!.Id };
            await server.GetRequiredService<IDocumentService>().SaveDocumentAsync(new Document
            {
                DocumentType = new DocumentType { Id = stockAdjustment }, DocumentStatusId = finished, Series = series, Date = DateTime.Today,
                DestinationLocationId = warehouse.Id,
                DocumentLines = [new DocumentLine { DocumentLineType = DocumentLineType.Item, ProductId = product.Id, UOMId = unit, Quantity = 12, DocumentLineAllocations = [allocation] }]
            });
        }
        var inventory = (await _server.ConnectAsync()).GetRequiredService<IInventoryService>();

        var level = Assert.Single(await inventory.GetStockLevelsAsync(new InventoryFilter()));

        Assert.Equal("Ovos M", level.Product.Name);
        Assert.Equal("Armazém 1", level.Location.Name);
        Assert.Equal(12, level.Quantity);
    }
}
