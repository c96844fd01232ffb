using Shared.Data.Entities;
using Shared.Interfaces;
using Xunit;

namespace Tests.Services;

public class AuthServiceTests : IDisposable
{
    private readonly ServiceDatabase _database = new();

    public void Dispose() => _database.Dispose();

    [Fact]
    public async Task LoginFindsTheUserByPinOrByNameAndBCryptPassword()
    {
        var auth = _database.Get<IAuthService>();
        Assert.Equal("sa", (await auth.LoginWithPinCode("000999"))!.Value.User.Username);

        await _database.Get<IUserService>().SaveAsync(new User { Username = "maria", Name = "Maria", PinCode = "1234", Password = BCrypt.Net.BCrypt.HashPassword("segredo") });

        var login = await auth.Login("maria", "segredo");
        Assert.Equal(("maria", "maria"), (login!.Value.User.Username, login.Value.JwtToken));
        Assert.Null(await auth.Login("maria", "errada"));
        Assert.Null(await auth.LoginWithPinCode("9999"));
    }
}
