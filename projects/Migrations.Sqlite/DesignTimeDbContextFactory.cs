using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Shared.Data.DbContexts;

namespace Migrations.Sqlite;

/// <summary>
/// Builds AppDbContext for the dotnet-ef tool the way BarnEntry does (ServiceConfiguration.cs):
/// SQLite, with the migrations kept in this assembly.
/// </summary>
public class DesignTimeDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
{
    public AppDbContext CreateDbContext(string[] args)
    {
        var options = new DbContextOptionsBuilder<AppDbContext>()
            .UseSqlite("Data Source=Database.db", b => b.MigrationsAssembly("Migrations.Sqlite"))
            .Options;
        return new AppDbContext(options);
    }
}
