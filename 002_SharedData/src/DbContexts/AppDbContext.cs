/*
 * Defines the database model that every repository and service here works through. It holds one
 * DbSet per entity type, adds a shared interceptor to each instance's options, and builds the
 * model from the configuration classes, then from the reference seeds. Services read stored child
 * rows through these sets before syncing them, for example BOMLines, ProductPackagings and
 * SupplierLayingHouses. Any change to the model, seed rows included, changes what the next
 * migration produces.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;
using Shared.Data.Interceptors;
using Shared.Data.Seeds;

namespace Shared.Data.DbContexts;

/// <summary>
/// The EF Core context of the whole model. The mapping is the configurations in
/// Shared.Data.Configurations and the reference rows are the seeds in Shared.Data.Seeds; every
/// save made through SaveChangesAsync gets its timestamps from TimestampsSaveChangesInterceptor.
/// </summary>
public class AppDbContext : DbContext
{
    // Stateless, so one instance serves every context.
    private static readonly TimestampsSaveChangesInterceptor TimestampsInterceptor = new();

    /// <summary>
    /// The options come from the caller, including the provider and the connection. This
    /// constructor adds nothing to them; OnConfiguring does that.
    /// </summary>
    public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
    {
    }

    /// <summary>
    /// Each set is expression-bodied, so every read calls Set&lt;T&gt;() and no field holds the
    /// set. EF Core also finds these public DbSet properties and adds their entity types to the
    /// model.
    /// </summary>
    public DbSet<ActivityStatus> ActivityStatuses => Set<ActivityStatus>();
    public DbSet<BOM> BOMs => Set<BOM>();
    /// <summary>
    /// DBBOMService reads a BOM's stored lines through this set, by BOMId.
    /// </summary>
    public DbSet<BOMLine> BOMLines => Set<BOMLine>();
    public DbSet<Company> Companies => Set<Company>();
    public DbSet<Country> Countries => Set<Country>();
    public DbSet<Customer> Customers => Set<Customer>();
    public DbSet<CustomerShippingAddress> CustomerShippingAddresss => Set<CustomerShippingAddress>();
    public DbSet<Document> Documents => Set<Document>();
    public DbSet<DocumentLine> DocumentLines => Set<DocumentLine>();
    public DbSet<DocumentLineAllocation> DocumentLineAllocations => Set<DocumentLineAllocation>();
    public DbSet<DocumentStatus> DocumentStatuses => Set<DocumentStatus>();
    public DbSet<DocumentStatusChange> DocumentStatusChanges => Set<DocumentStatusChange>();
    public DbSet<DocumentType> DocumentTypes => Set<DocumentType>();
    public DbSet<DocumentTypeDocumentStatusMapping> DocumentTypeDocumentStatusMappings => Set<DocumentTypeDocumentStatusMapping>();
    public DbSet<Driver> Drivers => Set<Driver>();
    public DbSet<EggDefect> EggDefects => Set<EggDefect>();
    public DbSet<EggGrade> EggGrades => Set<EggGrade>();
    public DbSet<EggGrader> EggGraders => Set<EggGrader>();
    public DbSet<EggGraderLayingHouse> EggGraderLayingHouses => Set<EggGraderLayingHouse>();
    public DbSet<EggGraderProduct> EggGraderProducts => Set<EggGraderProduct>();
    public DbSet<EggGraderProductMapping> EggGraderProductMappings => Set<EggGraderProductMapping>();
    public DbSet<EggGraderProductionSystemMapping> EggGraderProductionSystemMappings => Set<EggGraderProductionSystemMapping>();
    public DbSet<EggGraderType> EggGraderTypes => Set<EggGraderType>();
    public DbSet<EggProductionSystem> EggProductionSystems => Set<EggProductionSystem>();
    public DbSet<EggSize> EggSizes => Set<EggSize>();
    public DbSet<Employee> Employees => Set<Employee>();
    public DbSet<HandlingUnit> HandlingUnits => Set<HandlingUnit>();
    public DbSet<HandlingUnitProduct> HandlingUnitProducts => Set<HandlingUnitProduct>();
    public DbSet<HandlingUnitType> HandlingUnitTypes => Set<HandlingUnitType>();
    public DbSet<Location> Locations => Set<Location>();
    public DbSet<LocationType> LocationTypes => Set<LocationType>();
    public DbSet<Lot> Lots => Set<Lot>();
    public DbSet<LotType> LotTypes => Set<LotType>();
    public DbSet<PackSpec> PackSpecs => Set<PackSpec>();
    public DbSet<PackSpecLevel> PackSpecLevels => Set<PackSpecLevel>();
    public DbSet<PackSpecMaterial> PackSpecMaterials => Set<PackSpecMaterial>();
    public DbSet<PackSpecOperationType> PackSpecOperationTypes => Set<PackSpecOperationType>();
    public DbSet<PackSpecProduct> PackSpecProducts => Set<PackSpecProduct>();
    public DbSet<PackSpecWarehouse> PackSpecWarehouses => Set<PackSpecWarehouse>();
    public DbSet<PackagingMaterialAllocation> PackagingMaterialAllocations => Set<PackagingMaterialAllocation>();
    public DbSet<Product> Products => Set<Product>();
    public DbSet<ProductCategory> ProductCategories => Set<ProductCategory>();
    public DbSet<ProductEggSizeMapping> ProductEggSizeMappings => Set<ProductEggSizeMapping>();
    public DbSet<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMappings => Set<ProductHandlingUnitTypeMapping>();
    /// <summary>
    /// DBProductService reads a product's stored packagings here by ProductId, and their lines from
    /// ProductPackagingLines by ProductPackagingId.
    /// </summary>
    public DbSet<ProductPackaging> ProductPackagings => Set<ProductPackaging>();
    public DbSet<ProductPackagingLine> ProductPackagingLines => Set<ProductPackagingLine>();
    public DbSet<ProductSupplier> ProductSuppliers => Set<ProductSupplier>();
    public DbSet<ProductType> ProductTypes => Set<ProductType>();
    public DbSet<ProductionRun> ProductionRuns => Set<ProductionRun>();
    public DbSet<ProductionRunProduct> ProductionRunProducts => Set<ProductionRunProduct>();
    public DbSet<ProductionRunProduction> ProductionRunProductions => Set<ProductionRunProduction>();
    public DbSet<ProductionRunStatus> ProductionRunStatuses => Set<ProductionRunStatus>();
    public DbSet<ProductionRunSupply> ProductionRunSupplies => Set<ProductionRunSupply>();
    public DbSet<ProductionRunSupplyStatus> ProductionRunSupplyStatuses => Set<ProductionRunSupplyStatus>();
    public DbSet<ProductionState> ProductionStates => Set<ProductionState>();
    /// <summary>
    /// ReportFile is mapped through ReportFileConfiguration, which applies the base entity
    /// configuration and nothing more.
    /// </summary>
    public DbSet<ReportFile> ReportFiles => Set<ReportFile>();
    /// <summary>
    /// This property has the same name as the Series entity type. Set&lt;Series&gt;() still names
    /// the type, because a generic type argument is always read as a type.
    /// </summary>
    public DbSet<Series> Series => Set<Series>();
    public DbSet<StockTrackingType> StockTrackingTypes => Set<StockTrackingType>();
    public DbSet<Supplier> Suppliers => Set<Supplier>();
    /// <summary>
    /// DBSupplierService finds a supplier's stored laying houses through this set, and its product
    /// types through the next one, both by SupplierId.
    /// </summary>
    public DbSet<SupplierLayingHouse> SupplierLayingHouses => Set<SupplierLayingHouse>();
    public DbSet<SupplierProductType> SupplierProductTypes => Set<SupplierProductType>();
    public DbSet<Terminal> Terminals => Set<Terminal>();
    public DbSet<TerminalPrinter> TerminalPrinters => Set<TerminalPrinter>();
    public DbSet<TerminalScreen> TerminalScreens => Set<TerminalScreen>();
    public DbSet<TerminalState> TerminalStates => Set<TerminalState>();
    public DbSet<TerminalTemplate> TerminalTemplates => Set<TerminalTemplate>();
    /// <summary>
    /// DBTerminalTemplateService finds a template's stored screens here, by TerminalTemplateId.
    /// </summary>
    public DbSet<TerminalTemplateScreen> TerminalTemplateScreens => Set<TerminalTemplateScreen>();
    public DbSet<TerminalType> TerminalTypes => Set<TerminalType>();
    public DbSet<TradeLot> TradeLots => Set<TradeLot>();
    public DbSet<UOM> UOMs => Set<UOM>();
    public DbSet<UOMCategory> UOMCategories => Set<UOMCategory>();
    public DbSet<User> Users => Set<User>();
    public DbSet<Vehicle> Vehicles => Set<Vehicle>();
    public DbSet<VersionInfo> VersionInfos => Set<VersionInfo>();

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // This runs for every context instance, so each one gets the single shared interceptor
        // added to whatever interceptors the caller's options already carry.
        optionsBuilder.AddInterceptors(TimestampsInterceptor);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Called first, so the configurations and seeds below are applied after anything the base
        // sets up.
        base.OnModelCreating(modelBuilder);

        // Only types whose namespace is exactly Shared.Data.Configurations are applied. A
        // configuration class in a sub-namespace, or in any other namespace of this assembly, is
        // skipped, and its entity then gets only convention-based mapping.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(AppDbContext).Assembly,
            t => t.Namespace == "Shared.Data.Configurations");

        // Reference data. TestDataSeed and DraralixDataSeed hold sample and site rows that point
        // at rows no seed holds (a grader location), so they are not applied here.
        ActivityStatusSeed.Seed(modelBuilder);
        // Each seed receives the model builder, so its rows are declared as part of the model here
        // and are not inserted at run time by this class.
        CompanySeed.Seed(modelBuilder);
        CountrySeed.Seed(modelBuilder);
        DocumentStatusSeed.Seed(modelBuilder);
        DocumentTypeSeed.Seed(modelBuilder);
        DocumentTypeDocumentStatusMappingSeed.Seed(modelBuilder);
        EggDefectSeed.Seed(modelBuilder);
        EggGradeSeed.Seed(modelBuilder);
        EggGraderTypeSeed.Seed(modelBuilder);
        EggProductionSystemSeed.Seed(modelBuilder);
        EggSizeSeed.Seed(modelBuilder);
        HandlingUnitTypeSeed.Seed(modelBuilder);
        LocationTypeSeed.Seed(modelBuilder);
        LocationSeed.Seed(modelBuilder);
        LotTypeSeed.Seed(modelBuilder);
        ProductTypeSeed.Seed(modelBuilder);
        ProductionRunStatusSeed.Seed(modelBuilder);
        ProductionRunSupplyStatusSeed.Seed(modelBuilder);
        ProductionStateSeed.Seed(modelBuilder);
        StockTrackingTypeSeed.Seed(modelBuilder);
        TerminalScreenSeed.Seed(modelBuilder);
        TerminalTemplateSeed.Seed(modelBuilder);
        TerminalTypeSeed.Seed(modelBuilder);
        UOMCategorySeed.Seed(modelBuilder);
        UOMSeed.Seed(modelBuilder);
        UserSeed.Seed(modelBuilder);
    }
}
