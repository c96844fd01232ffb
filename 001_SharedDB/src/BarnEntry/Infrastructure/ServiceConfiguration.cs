/*
 * Sets up the dependency injection container for the application. It adds Serilog logging, a group
 * of singletons for the API client, hub client, event store, settings, sync and session objects,
 * and an SQLite AppDbContext. It also adds a transient service and repository pair for each domain
 * area. The helper service is built from the Velopack locator, and the DbContext options resolve
 * it from the provider, so the database file goes into the helper's permanent data directory.
 * Document services are also registered under string keys, so a consumer can choose the
 * database-backed or API-backed implementation.
 */
using BarnEntry.Configuration;
using BarnEntry.Hubs;
using BarnEntry.Managers;
using BarnEntry.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Reporting.Interfaces;
using Reporting.Services;
using Serilog;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.Common.Enums;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Data.DbContexts;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.Interfaces;
using Shared.Services;
using Velopack.Locators;

namespace BarnEntry.Infrastructure;

/// <summary>
/// A stateless holder for the one registration method; it keeps no fields and resolves nothing
/// itself.
/// </summary>
public static class ServiceConfiguration
{
    /// <summary>
    /// Only adds service descriptors; nothing is constructed here, so factory lambdas below run
    /// when a service is first resolved from the built provider.
    /// </summary>
    public static void ConfigureServices(IServiceCollection collection)
    {
        // The minimum level of Warning drops Debug and Information entries before they reach
        // Serilog; dispose: true lets the logging provider dispose the Serilog logger when the
        // container is disposed.
        collection.AddLogging(loggingBuilder => loggingBuilder.AddSerilog(dispose: true).SetMinimumLevel(LogLevel.Warning));

        // Add required services.
        collection.AddSingleton<IApiClient, ApiClient>();
        // Singletons get one instance per container, and every consumer shares whatever that
        // instance holds. A singleton that takes a transient dependency keeps the instance it
        // received for its whole lifetime.
        collection.AddSingleton<IApiHubClient, ApiHubClient>();
        collection.AddSingleton<IEntityEventStore, EntityEventStore>();
        collection.AddSingleton<SettingsManager>();
        collection.AddSingleton<DBSyncManager>();
        collection.AddSingleton<IDocumentSynchronizer, DocumentSynchronizer>();
        collection.AddSingleton<SessionManager>();

        // The factory ignores the provider it is given and builds the helper directly, once, on
        // first resolution.
        collection.AddSingleton<IAppHelperService, AppHelperService>(serviceProvider =>
        {
            var locator = VelopackLocator.CreateDefaultForPlatform();
            // The second argument is true exactly when the locator reports an installed version,
            // and that same value, possibly null, is passed as the third.
            return new AppHelperService(ApplicationType.BarnEntry, locator.CurrentlyInstalledVersion != null,
                locator.CurrentlyInstalledVersion);
        });

        // The options action receives the provider, so the helper singleton is resolved when the
        // context's options are built rather than at registration time.
        collection.AddDbContext<AppDbContext>((serviceProvider, options) =>
        {
            var helperService = serviceProvider.GetRequiredService<IAppHelperService>();
            // Path.Join adds a separator only when needed; for example, a data directory of
            // "C:\Data" gives "C:\Data\Database.db".
            var databasePath = Path.Join(helperService.PermanentDataDirectory, "Database.db");
            // The path is wrapped in quotes so a directory containing spaces or semicolons stays a
            // single Data Source value. Migrations are looked up in the named assembly rather than
            // the one defining AppDbContext. Split-query behaviour makes queries that include
            // several collections run as separate SQL statements instead of one joined result.
            options.UseSqlite($"Data Source=\"{databasePath}\"", b => b.MigrationsAssembly("Migrations.Sqlite").UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery));
        });

        // Transient: a new instance for every resolution. This unkeyed registration is what a
        // plain IDocumentService dependency receives; the keyed entries further down do not
        // replace it.
        collection.AddTransient<IDocumentService, DBDocumentService>();
        collection.AddTransient<IDocumentRepository, DBDocumentRepository>();
        collection.AddTransient<IDocumentTypeRepository, DBDocumentTypeRepository>();
        collection.AddTransient<IDocumentStatusRepository, DBDocumentStatusRepository>();
        collection.AddTransient<IDocumentLineRepository, DBDocumentLineRepository>();
        collection.AddTransient<IDocumentStatusChangeRepository, DBDocumentStatusChangeRepository>();
        collection.AddTransient<IDocumentLineAllocationRepository, DBDocumentLineAllocationRepository>();
        collection.AddTransient<IDocumentTypeDocumentStatusMappingRepository, DBDocumentTypeDocumentStatusMappingRepository>();
        collection.AddTransient<IAuthService, DBAuthService>();

        collection.AddTransient<ICompanyService, DBCompanyService>();
        collection.AddTransient<ICompanyRepository, DBCompanyRepository>();

        collection.AddTransient<IDriverService, DBDriverService>();
        collection.AddTransient<IDriverRepository, DBDriverRepository>();

        collection.AddTransient<IVehicleService, DBVehicleService>();
        collection.AddTransient<IVehicleRepository, DBVehicleRepository>();

        // ReportTypeService is registered as its concrete class with no interface, so consumers
        // must request the class itself.
        collection.AddTransient<IReportFileService, LocalReportFileService>();
        collection.AddTransient<ReportTypeService>();

        collection.AddTransient<ICountryService, DBCountryService>();
        collection.AddTransient<ICountryRepository, DBCountryRepository>();

        // Only a repository is registered for customers, with no service layer, so consumers
        // inject the repository directly; the same holds for egg grades, egg sizes and stock
        // tracking types below.
        collection.AddTransient<ICustomerRepository, DBCustomerRepository>();

        collection.AddTransient<IEggDefectService, DBEggDefectService>();
        collection.AddTransient<IEggDefectRepository, DBEggDefectRepository>();

        collection.AddTransient<IEggGradeRepository, DBEggGradeRepository>();

        collection.AddTransient<IEggProductionSystemService, DBEggProductionSystemService>();
        collection.AddTransient<IEggProductionSystemRepository, DBEggProductionSystemRepository>();

        collection.AddTransient<IEggSizeRepository, DBEggSizeRepository>();

        collection.AddTransient<IEmployeeService, DBEmployeeService>();
        collection.AddTransient<IEmployeeRepository, DBEmployeeRepository>();

        collection.AddTransient<IHandlingUnitTypeService, DBHandlingUnitTypeService>();
        collection.AddTransient<IHandlingUnitTypeRepository, DBHandlingUnitTypeRepository>();

        collection.AddTransient<ILocationService, DBLocationService>();
        collection.AddTransient<ILocationTypeRepository, DBLocationTypeRepository>();
        collection.AddTransient<ILocationRepository, DBLocationRepository>();

        collection.AddTransient<IPackagingMaterialService, DBPackagingMaterialService>();
        collection.AddTransient<IPackagingMaterialAllocationRepository, DBPackagingMaterialAllocationRepository>();
        collection.AddTransient<IPackSpecLevelRepository, DBPackSpecLevelRepository>();
        collection.AddTransient<IPackSpecMaterialRepository, DBPackSpecMaterialRepository>();
        collection.AddTransient<IPackSpecRepository, DBPackSpecRepository>();
        collection.AddTransient<IPackSpecProductRepository, DBPackSpecProductRepository>();

        collection.AddTransient<IProductService, DBProductService>();
        collection.AddTransient<IProductRepository, DBProductRepository>();
        collection.AddTransient<IProductPackagingRepository, DBProductPackagingRepository>();
        collection.AddTransient<IProductPackagingLineRepository, DBProductPackagingLineRepository>();
        collection.AddTransient<IProductHandlingUnitTypeMappingService, DBProductHandlingUnitTypeMappingService>();
        collection.AddTransient<IProductHandlingUnitTypeMappingRepository, DBProductHandlingUnitTypeMappingRepository>();
        collection.AddTransient<IProductEggSizeMappingRepository, DBProductEggSizeMappingRepository>();

        collection.AddTransient<IProductTypeService, DBProductTypeService>();
        collection.AddTransient<IProductTypeRepository, DBProductTypeRepository>();

        collection.AddTransient<ISeriesService, DBSeriesService>();
        collection.AddTransient<ISeriesRepository, DBSeriesRepository>();

        collection.AddTransient<ISupplierService, DBSupplierService>();
        collection.AddTransient<ISupplierRepository, DBSupplierRepository>();
        collection.AddTransient<IProductSupplierRepository, DBProductSupplierRepository>();

        collection.AddTransient<ITerminalService, DBTerminalService>();
        collection.AddTransient<ITerminalRepository, DBTerminalRepository>();

        collection.AddTransient<IUOMService, DBUOMService>();
        collection.AddTransient<IUOMRepository, DBUOMRepository>();
        collection.AddTransient<IUOMCategoryRepository, DBUOMCategoryRepository>();

        collection.AddTransient<IUserService, DBUserService>();
        collection.AddTransient<IUserRepository, DBUserRepository>();

        collection.AddTransient<ITerminalScreenService, DBTerminalScreenService>();
        collection.AddTransient<ITerminalScreenRepository, DBTerminalScreenRepository>();

        collection.AddTransient<ITerminalStateService, DBTerminalStateService>();
        collection.AddTransient<ITerminalStateRepository, DBTerminalStateRepository>();

        collection.AddTransient<ITerminalTemplateService, DBTerminalTemplateService>();
        collection.AddTransient<ITerminalTemplateRepository, DBTerminalTemplateRepository>();
        collection.AddTransient<ITerminalTemplateScreenRepository, DBTerminalTemplateScreenRepository>();

        collection.AddTransient<IStockTrackingTypeRepository, DBStockTrackingTypeRepository>();

        collection.AddTransient<IHandlingUnitService, DBHandlingUnitService>();
        collection.AddTransient<IHandlingUnitRepository, DBHandlingUnitRepository>();

        collection.AddTransient<ILotService, DBLotService>();
        collection.AddTransient<ILotRepository, DBLotRepository>();

        collection.AddTransient<ILotTypeService, DBLotTypeService>();
        collection.AddTransient<ILotTypeRepository, DBLotTypeRepository>();

        collection.AddTransient<IInventoryService, DBInventoryService>();
        collection.AddTransient<IInventoryRepository, DBInventoryRepository>();

        collection.AddTransient<IDocumentTypeService, DBDocumentTypeService>();
        collection.AddTransient<IDocumentStatusService, DBDocumentStatusService>();
        collection.AddTransient<IDocumentLineService, DBDocumentLineService>();

        collection.AddTransient<IBOMLineRepository, DBBOMLineRepository>();
        collection.AddTransient<IBOMRepository, DBBOMRepository>();

        // Keyed registrations are reached only through the key, for example with
        // FromKeyedServices("DB") or GetRequiredKeyedService. The key strings must match exactly,
        // and an unknown key fails to resolve.
        collection.AddKeyedTransient<IDocumentService, DBDocumentService>("DB");
        // The "Api" key maps the same interface to ApiDocumentService, so a caller can switch
        // between local database and API document access by key without changing its dependency
        // type.
        collection.AddKeyedTransient<IDocumentService, ApiDocumentService>("Api");

        // Registered as its concrete type and transient, like ReportTypeService, so each request
        // gets a fresh instance.
        collection.AddTransient<ApiReleaseService>();
    }
}
