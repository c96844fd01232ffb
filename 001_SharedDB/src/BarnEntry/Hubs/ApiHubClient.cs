/*
 * Receives server-pushed entity change notifications and brings the local database in step before
 * the shared handling runs. Every override follows the same order: it awaits one or more
 * DBSyncManager sync calls for that entity kind, then awaits the matching base method with the
 * arguments unchanged. The payload entity is never used for the sync itself, so a notification
 * only triggers a refresh of that kind. The counts in the *_Changed handlers are likewise only
 * forwarded. Each call is awaited in turn, so a sync that throws stops the base handler from
 * running for that notification.
 */
using Shared.Client.Hubs;
using BarnEntry.Managers;
using Shared.Events.Interfaces;
using Shared.Data.Entities;

namespace BarnEntry.Hubs
{
    public class ApiHubClient : BaseApiHubClient
    {
        /// <summary>
        /// Used for nothing but sync calls; the event store goes only to the base constructor.
        /// </summary>
        private readonly DBSyncManager _dbSyncManager;

        /// <summary>
        /// The event store is handed to the base class unchanged, and this class keeps no reference
        /// of its own to it.
        /// </summary>
        public ApiHubClient(IEntityEventStore entityEventStore, DBSyncManager dbSyncManager) : base(entityEventStore)
        {
            _dbSyncManager = dbSyncManager;
        }

        #region Company

        /// <summary>
        /// Company is the only kind here with just an update handler overridden.
        /// </summary>
        public override async Task Company_Updated(Company company)
        {
            await _dbSyncManager.SyncCompany();
            await base.Company_Updated(company);
        }

        #endregion

        #region Driver

        /// <summary>
        /// Driver create, update, delete and the bulk change all run the same SyncDrivers call,
        /// whatever the change was.
        /// </summary>
        public override async Task Driver_Created(Driver driver)
        {
            await _dbSyncManager.SyncDrivers();
            await base.Driver_Created(driver);
        }

        public override async Task Driver_Updated(Driver driver)
        {
            await _dbSyncManager.SyncDrivers();
            await base.Driver_Updated(driver);
        }

        /// <summary>
        /// The deleted driver is not removed locally by this class; it relies on SyncDrivers, then
        /// passes the entity to base.
        /// </summary>
        public override async Task Driver_Deleted(Driver driver)
        {
            await _dbSyncManager.SyncDrivers();
            await base.Driver_Deleted(driver);
        }

        /// <summary>
        /// The three counts are not inspected here, so a batch reporting 0 created, 0 updated and 0
        /// deleted still triggers SyncDrivers before base gets the counts.
        /// </summary>
        public override async Task Drivers_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _dbSyncManager.SyncDrivers();
            await base.Drivers_Changed(createdCount, updatedCount, deletedCount);
        }

        #endregion

        #region Employee

        /// <summary>
        /// Sync comes first: if SyncEmployees throws, the await rethrows and base.Employee_Created
        /// is skipped for this notification.
        /// </summary>
        public override async Task Employee_Created(Employee employee)
        {
            await _dbSyncManager.SyncEmployees();
            await base.Employee_Created(employee);
        }

        public override async Task Employee_Deleted(Employee employee)
        {
            await _dbSyncManager.SyncEmployees();
            await base.Employee_Deleted(employee);
        }


        /// <summary>
        /// This makes the same single sync as the other employee handlers, and the updated entity
        /// is passed on only to base.
        /// </summary>
        public override async Task Employee_Updated(Employee employee)
        {
            await _dbSyncManager.SyncEmployees();
            await base.Employee_Updated(employee);
        }

        /// <summary>
        /// Counts such as 3 created, 0 updated and 1 deleted reach base untouched after one
        /// SyncEmployees call.
        /// </summary>
        public override async Task Employees_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _dbSyncManager.SyncEmployees();
            await base.Employees_Changed(createdCount, updatedCount, deletedCount);
        }

        #endregion

        #region HandlingUnitType

        /// <summary>
        /// Handling unit type changes sync only handling unit types; product-to-handling-unit-type
        /// mappings are refreshed by the product and mapping handlers, not by these.
        /// </summary>
        public override async Task HandlingUnitType_Created(HandlingUnitType handlingUnitType)
        {
            await _dbSyncManager.SyncHandlingUnitTypes();
            await base.HandlingUnitType_Created(handlingUnitType);
        }

        public override async Task HandlingUnitType_Updated(HandlingUnitType handlingUnitType)
        {
            await _dbSyncManager.SyncHandlingUnitTypes();
            await base.HandlingUnitType_Updated(handlingUnitType);
        }

        public override async Task HandlingUnitType_Deleted(HandlingUnitType handlingUnitType)
        {
            await _dbSyncManager.SyncHandlingUnitTypes();
            await base.HandlingUnitType_Deleted(handlingUnitType);
        }

        #endregion

        #region LocationType

        /// <summary>
        /// Location types and locations are synced separately, so a location type change does not
        /// call SyncLocations.
        /// </summary>
        public override async Task LocationType_Created(LocationType locationType)
        {
            await _dbSyncManager.SyncLocationTypes();
            await base.LocationType_Created(locationType);
        }

        public override async Task LocationType_Deleted(LocationType locationType)
        {
            await _dbSyncManager.SyncLocationTypes();
            await base.LocationType_Deleted(locationType);
        }

        public override async Task LocationType_Updated(LocationType locationType)
        {
            await _dbSyncManager.SyncLocationTypes();
            await base.LocationType_Updated(locationType);
        }

        #endregion

        #region Location

        /// <summary>
        /// Each location handler calls SyncLocations once before base.
        /// </summary>
        public override async Task Location_Created(Location location)
        {
            await _dbSyncManager.SyncLocations();
            await base.Location_Created(location);
        }

        public override async Task Location_Deleted(Location location)
        {
            await _dbSyncManager.SyncLocations();
            await base.Location_Deleted(location);
        }

        public override async Task Location_Updated(Location location)
        {
            await _dbSyncManager.SyncLocations();
            await base.Location_Updated(location);
        }

        #endregion

        #region Product

        /// <summary>
        /// Three syncs run in a fixed order: products, then product handling unit type mappings,
        /// then pack spec products. Each waits for the previous one, and a failure in an earlier
        /// sync skips the later ones and base.
        /// </summary>
        public override async Task Product_Created(Product product)
        {
            await _dbSyncManager.SyncProducts();
            await _dbSyncManager.SyncProductHandlingUnitTypeMappings();
            await _dbSyncManager.SyncPackSpecProducts();
            await base.Product_Created(product);
        }

        /// <summary>
        /// This uses the same three-step sequence as Product_Created, so a product deletion also
        /// refreshes the mappings and pack spec products.
        /// </summary>
        public override async Task Product_Deleted(Product product)
        {
            await _dbSyncManager.SyncProducts();
            await _dbSyncManager.SyncProductHandlingUnitTypeMappings();
            await _dbSyncManager.SyncPackSpecProducts();
            await base.Product_Deleted(product);
        }

        /// <summary>
        /// Same order again; only the entity handed to base differs.
        /// </summary>
        public override async Task Product_Updated(Product product)
        {
            await _dbSyncManager.SyncProducts();
            await _dbSyncManager.SyncProductHandlingUnitTypeMappings();
            await _dbSyncManager.SyncPackSpecProducts();
            await base.Product_Updated(product);
        }

        /// <summary>
        /// Unlike the single-product handlers, the bulk notification runs only SyncProducts, and
        /// mappings and pack spec products are not refreshed here.
        /// </summary>
        public override async Task Products_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _dbSyncManager.SyncProducts();
            await base.Products_Changed(createdCount, updatedCount, deletedCount);
        }

        #endregion

        #region ProductHandlingUnitTypeMapping

        /// <summary>
        /// A mapping change syncs only the mappings, not products; the parameter named
        /// handlingUnitType holds the mapping entity.
        /// </summary>
        public override async Task ProductHandlingUnitTypeMapping_Created(ProductHandlingUnitTypeMapping handlingUnitType)
        {
            await _dbSyncManager.SyncProductHandlingUnitTypeMappings();
            await base.ProductHandlingUnitTypeMapping_Created(handlingUnitType);
        }

        public override async Task ProductHandlingUnitTypeMapping_Updated(ProductHandlingUnitTypeMapping handlingUnitType)
        {
            await _dbSyncManager.SyncProductHandlingUnitTypeMappings();
            await base.ProductHandlingUnitTypeMapping_Updated(handlingUnitType);
        }

        public override async Task ProductHandlingUnitTypeMapping_Deleted(ProductHandlingUnitTypeMapping handlingUnitType)
        {
            await _dbSyncManager.SyncProductHandlingUnitTypeMappings();
            await base.ProductHandlingUnitTypeMapping_Deleted(handlingUnitType);
        }

        #endregion

        #region ReportFile

        /// <summary>
        /// Report files sync once per notification, and no related kinds are refreshed.
        /// </summary>
        public override async Task ReportFile_Created(ReportFile reportFile)
        {
            await _dbSyncManager.SyncReportFiles();
            await base.ReportFile_Created(reportFile);
        }

        public override async Task ReportFile_Updated(ReportFile reportFile)
        {
            await _dbSyncManager.SyncReportFiles();
            await base.ReportFile_Updated(reportFile);
        }

        public override async Task ReportFile_Deleted(ReportFile reportFile)
        {
            await _dbSyncManager.SyncReportFiles();
            await base.ReportFile_Deleted(reportFile);
        }

        #endregion

        #region Series

        /// <summary>
        /// Series handlers call SyncSeries and then base; no other kind is touched.
        /// </summary>
        public override async Task Series_Created(Series series)
        {
            await _dbSyncManager.SyncSeries();
            await base.Series_Created(series);
        }

        public override async Task Series_Deleted(Series series)
        {
            await _dbSyncManager.SyncSeries();
            await base.Series_Deleted(series);
        }

        public override async Task Series_Updated(Series series)
        {
            await _dbSyncManager.SyncSeries();
            await base.Series_Updated(series);
        }

        #endregion

        #region Terminal

        /// <summary>
        /// Terminal changes sync terminals only, and terminal templates have their own handlers
        /// below.
        /// </summary>
        public override async Task Terminal_Created(Terminal terminal)
        {
            await _dbSyncManager.SyncTerminals();
            await base.Terminal_Created(terminal);
        }

        public override async Task Terminal_Deleted(Terminal terminal)
        {
            await _dbSyncManager.SyncTerminals();
            await base.Terminal_Deleted(terminal);
        }

        public override async Task Terminal_Updated(Terminal terminal)
        {
            await _dbSyncManager.SyncTerminals();
            await base.Terminal_Updated(terminal);
        }

        #endregion

        #region TerminalTemplate

        /// <summary>
        /// Templates are synced before their screens, and all three template handlers keep this
        /// order before calling base.
        /// </summary>
        public override async Task TerminalTemplate_Created(TerminalTemplate terminalTemplate)
        {
            await _dbSyncManager.SyncTerminalTemplates();
            await _dbSyncManager.SyncTerminalTemplateScreens();
            await base.TerminalTemplate_Created(terminalTemplate);
        }

        public override async Task TerminalTemplate_Updated(TerminalTemplate terminalTemplate)
        {
            await _dbSyncManager.SyncTerminalTemplates();
            await _dbSyncManager.SyncTerminalTemplateScreens();
            await base.TerminalTemplate_Updated(terminalTemplate);
        }

        public override async Task TerminalTemplate_Deleted(TerminalTemplate terminalTemplate)
        {
            await _dbSyncManager.SyncTerminalTemplates();
            await _dbSyncManager.SyncTerminalTemplateScreens();
            await base.TerminalTemplate_Deleted(terminalTemplate);
        }

        #endregion

        #region UOM

        /// <summary>
        /// Every UOM handler runs SyncUOMs once, then base.
        /// </summary>
        public override async Task UOM_Created(UOM uom)
        {
            await _dbSyncManager.SyncUOMs();
            await base.UOM_Created(uom);
        }

        public override async Task UOM_Deleted(UOM uom)
        {
            await _dbSyncManager.SyncUOMs();
            await base.UOM_Deleted(uom);
        }

        public override async Task UOM_Updated(UOM uom)
        {
            await _dbSyncManager.SyncUOMs();
            await base.UOM_Updated(uom);
        }

        #endregion

        #region User

        /// <summary>
        /// User create, update and delete each await SyncUsers; no bulk users handler is overridden
        /// here.
        /// </summary>
        public override async Task User_Created(User user)
        {
            await _dbSyncManager.SyncUsers();
            await base.User_Created(user);
        }

        public override async Task User_Deleted(User user)
        {
            await _dbSyncManager.SyncUsers();
            await base.User_Deleted(user);
        }

        public override async Task User_Updated(User user)
        {
            await _dbSyncManager.SyncUsers();
            await base.User_Updated(user);
        }

        #endregion

        #region Vehicle

        /// <summary>
        /// Vehicles have single and bulk handlers, and all of them call SyncVehicles.
        /// </summary>
        public override async Task Vehicle_Created(Vehicle vehicle)
        {
            await _dbSyncManager.SyncVehicles();
            await base.Vehicle_Created(vehicle);
        }

        public override async Task Vehicle_Deleted(Vehicle vehicle)
        {
            await _dbSyncManager.SyncVehicles();
            await base.Vehicle_Deleted(vehicle);
        }

        public override async Task Vehicle_Updated(Vehicle vehicle)
        {
            await _dbSyncManager.SyncVehicles();
            await base.Vehicle_Updated(vehicle);
        }

        /// <summary>
        /// As with drivers and employees, the counts only pass through to base.
        /// </summary>
        public override async Task Vehicles_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _dbSyncManager.SyncVehicles();
            await base.Vehicles_Changed(createdCount, updatedCount, deletedCount);
        }

        #endregion
    }
}
