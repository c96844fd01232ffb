using Microsoft.EntityFrameworkCore;
using Shared.Common.Network;
using Shared.Common.Services;
using Shared.Data.DbContexts;
using Shared.Events.Interfaces;
using Shared.Events.Services;

namespace ApiServer;

/// <summary>
/// Stands in for the API server the programs connect to. Settings (section ApiServer): Host,
/// Port, Database (the SQLite file, created and migrated by Migrations.Sqlite at start),
/// UpdatesDirectory (the application update packages), Version (default: this assembly's) and
/// AdminPassword (the seeded admin's password, set while the database holds the seed's placeholder).
/// </summary>
public static class ApiServerApp
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var settings = builder.Configuration.GetSection("ApiServer");
        var host = settings["Host"] ?? "127.0.0.1";
        var port = settings["Port"] ?? "5000";
        var database = Path.GetFullPath(settings["Database"] ?? "ApiServer.db");
        builder.WebHost.UseUrls($"http://{host}:{port}");

        builder.Services.AddSignalR(o => o.MaximumReceiveMessageSize = null)
            .AddJsonProtocol(o => ApiJsonOptions.Configure(o.PayloadSerializerOptions));
        builder.Services.AddDbContext<AppDbContext>(options =>
            options.UseSqlite($"Data Source=\"{database}\"", b => b.MigrationsAssembly("Migrations.Sqlite").UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)));
        builder.Services.AddSingleton<IEntityEventStore, EntityEventStore>();
        AddDatabaseServices(builder.Services);
        // DBProductionRunService's helper, registered by its class as the programs register it.
        builder.Services.AddScoped<ProductionReplenishmentService>();
        builder.Services.AddSingleton<ConnectedTerminals>();
        builder.Services.AddSingleton(new ReleaseStore(
            Path.GetFullPath(settings["UpdatesDirectory"] ?? "Updates"),
            settings["Version"] ?? typeof(ApiServerApp).Assembly.GetName().Version!.ToString(3)));

        var app = builder.Build();
        using (var scope = app.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<AppDbContext>();
            db.Database.Migrate();
            if (settings["AdminPassword"] is { Length: > 0 } password)
            {
                // Stored as the BCrypt hash the user screen stores, through the stamped save.
                foreach (var admin in db.Users.Where(u => u.Password == "<ADMIN_PASSWORD_HASH>").ToList())
                    admin.Password = BCrypt.Net.BCrypt.HashPassword(password);
                db.SaveChangesAsync().GetAwaiter().GetResult();
            }
        }
        app.MapHub<ApiServerHub>("/hub");
        return app;
    }

    /// <summary>
    /// Every DB*Repository and DB*Service of the Shared assembly, under each of its own
    /// interfaces, as the programs' ServiceConfiguration registers them one by one.
    /// </summary>
    private static void AddDatabaseServices(IServiceCollection services)
    {
        var types = typeof(AppDbContext).Assembly.GetTypes()
            .Where(t => t is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false } && t.Name.StartsWith("DB")
                && t.Namespace is "Shared.DB.Services" or "Shared.DB.Repositories");
        foreach (var type in types)
        {
            foreach (var contract in type.GetInterfaces().Where(i => !i.IsGenericType && i.Namespace is "Shared.Interfaces" or "Shared.DB.Interfaces"))
            {
                services.AddScoped(contract, type);
            }
            services.AddScoped(type);
        }
    }
}
