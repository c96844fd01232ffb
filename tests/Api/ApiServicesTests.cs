using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Services;
using Shared.Data.Entities;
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
}
