/*
 * Seeds one active administrator user with a fixed GUID, username, email, Password and PinCode
 * values as EF Core HasData, so the account exists once migrations are applied.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds;

internal class UserSeed
{
    public static void Seed(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<User>().HasData(
            new User
            {
                Id = Guid.Parse("C7BEFEB7-D748-4BF3-AB6D-BB17C196C350"),
                Username = "sa",
                Name = "Administrador",
                Email = "admin@company.example",
                Password = "<ADMIN_PASSWORD_HASH>",
                PinCode = "000999",
                Active = true,
            });
    }
}
