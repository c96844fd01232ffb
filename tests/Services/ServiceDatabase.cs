using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Shared.Common.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Services;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Events.Services;

namespace Tests.Services;

/// <summary>
/// A migrated in-memory SQLite database (the connection stays open while the test runs) and the
/// database services registered as the BarnEntry ServiceConfiguration registers them: the context,
/// the events store as a singleton, and each DB*Repository and DB*Service against its interfaces.
/// </summary>
public sealed class ServiceDatabase : IDisposable
{
    private readonly SqliteConnection _connection = new("DataSource=:memory:");
    private readonly ServiceProvider _provider;
    private readonly IServiceScope _scope;

    public ServiceDatabase()
    {
        _connection.Open();
        var services = new ServiceCollection();
        services.AddDbContext<AppDbContext>(options => options.UseSqlite(_connection, b => b.MigrationsAssembly("Migrations.Sqlite")));
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        services.AddTransient<ProductionReplenishmentService>();
        foreach (var type in typeof(DBDocumentService).Assembly.GetTypes()
                     .Where(t => t is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false }
                                 && t.Namespace is "Shared.DB.Repositories" or "Shared.DB.Services"))
        {
            foreach (var contract in type.GetInterfaces().Where(i => !i.IsGenericType && i.Namespace is "Shared.DB.Interfaces" or "Shared.Interfaces"))
            {
                services.AddTransient(contract, type);
            }
        }
        _provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
        _scope = _provider.CreateScope();
        Get<AppDbContext>().Database.Migrate();
    }

    public T Get<T>() where T : notnull => _scope.ServiceProvider.GetRequiredService<T>();

    /// <summary>A context of its own, to read back what the services stored.</summary>
    public AppDbContext NewContext() => _provider.CreateScope().ServiceProvider.GetRequiredService<AppDbContext>();

    public void Dispose()
    {
        _scope.Dispose();
        _provider.Dispose();
        _connection.Dispose();
    }
}
