/*
 * Turns each server callback into an event object for the shared event store and returns the
 * store's task for it. The only state is the store given at construction. Every method is virtual,
 * so an override can do its own work and then call the base to raise the event. Per-entity
 * callbacks carry the entity itself; the plural Changed callbacks carry only counts.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Shared.Client.Hubs;

/// <summary>
/// The server's callbacks, each raising the matching event in the program's IEntityEventStore:
/// X_Created/Updated/Deleted raise EntityCreated/Updated/DeletedEvent&lt;X&gt;, Xs_Changed raises
/// EntitiesChangedEvent&lt;X&gt;, Terminal_Connected/Disconnected the terminal events. A program
/// that keeps a local copy overrides them to sync first (BarnEntry.Hubs.ApiHubClient).
/// </summary>
public class BaseApiHubClient : IApiHubClient
{
    /// <summary>
    /// Protected so that overriding callbacks in derived clients can raise events on the same
    /// store.
    /// </summary>
    protected readonly IEntityEventStore _entityEventStore;

    /// <summary>
    /// Every callback below reads this store; no other state is kept, so the methods work in any
    /// order and can run more than once.
    /// </summary>
    public BaseApiHubClient(IEntityEventStore entityEventStore)
    {
        _entityEventStore = entityEventStore;
    }

    /// <summary>
    /// Company has only an update callback here, with no create, delete or bulk change counterpart.
    /// </summary>
    public virtual Task Company_Updated(Company company) => _entityEventStore.Raise(new EntityUpdatedEvent<Company>(company));


    /// <summary>
    /// Each callback returns the store's Raise task without awaiting it, so the hub connection sees
    /// that task's completion and any failure directly.
    /// </summary>
    public virtual Task Customer_Created(Customer customer) => _entityEventStore.Raise(new EntityCreatedEvent<Customer>(customer));
    public virtual Task Customer_Updated(Customer customer) => _entityEventStore.Raise(new EntityUpdatedEvent<Customer>(customer));
    public virtual Task Customer_Deleted(Customer customer) => _entityEventStore.Raise(new EntityDeletedEvent<Customer>(customer));

    /// <summary>
    /// Documents can also arrive through Documents_Changed below, so a listener that needs every
    /// change handles both the single events and the count event.
    /// </summary>
    public virtual Task Document_Created(Document document) => _entityEventStore.Raise(new EntityCreatedEvent<Document>(document));
    public virtual Task Document_Updated(Document document) => _entityEventStore.Raise(new EntityUpdatedEvent<Document>(document));
    public virtual Task Document_Deleted(Document document) => _entityEventStore.Raise(new EntityDeletedEvent<Document>(document));

    /// <summary>
    /// Drivers, like documents, have both single callbacks and a Drivers_Changed count callback.
    /// </summary>
    public virtual Task Driver_Created(Driver driver) => _entityEventStore.Raise(new EntityCreatedEvent<Driver>(driver));
    public virtual Task Driver_Updated(Driver driver) => _entityEventStore.Raise(new EntityUpdatedEvent<Driver>(driver));
    public virtual Task Driver_Deleted(Driver driver) => _entityEventStore.Raise(new EntityDeletedEvent<Driver>(driver));

    /// <summary>
    /// EggGrader has no bulk callback in this class, so its changes arrive only one entity at a
    /// time.
    /// </summary>
    public virtual Task EggGrader_Created(EggGrader eggGrader) => _entityEventStore.Raise(new EntityCreatedEvent<EggGrader>(eggGrader));
    public virtual Task EggGrader_Updated(EggGrader eggGrader) => _entityEventStore.Raise(new EntityUpdatedEvent<EggGrader>(eggGrader));
    public virtual Task EggGrader_Deleted(EggGrader eggGrader) => _entityEventStore.Raise(new EntityDeletedEvent<EggGrader>(eggGrader));

    /// <summary>
    /// EggGraderProduct also has only single-entity callbacks.
    /// </summary>
    public virtual Task EggGraderProduct_Created(EggGraderProduct eggGraderProduct) => _entityEventStore.Raise(new EntityCreatedEvent<EggGraderProduct>(eggGraderProduct));
    public virtual Task EggGraderProduct_Updated(EggGraderProduct eggGraderProduct) => _entityEventStore.Raise(new EntityUpdatedEvent<EggGraderProduct>(eggGraderProduct));
    public virtual Task EggGraderProduct_Deleted(EggGraderProduct eggGraderProduct) => _entityEventStore.Raise(new EntityDeletedEvent<EggGraderProduct>(eggGraderProduct));

    /// <summary>
    /// EggSize has single-entity callbacks only.
    /// </summary>
    public virtual Task EggSize_Created(EggSize eggSize) => _entityEventStore.Raise(new EntityCreatedEvent<EggSize>(eggSize));
    public virtual Task EggSize_Updated(EggSize eggSize) => _entityEventStore.Raise(new EntityUpdatedEvent<EggSize>(eggSize));
    public virtual Task EggSize_Deleted(EggSize eggSize) => _entityEventStore.Raise(new EntityDeletedEvent<EggSize>(eggSize));

    /// <summary>
    /// Employees are reported both per entity and through Employees_Changed.
    /// </summary>
    public virtual Task Employee_Created(Employee employee) => _entityEventStore.Raise(new EntityCreatedEvent<Employee>(employee));
    public virtual Task Employee_Updated(Employee employee) => _entityEventStore.Raise(new EntityUpdatedEvent<Employee>(employee));
    public virtual Task Employee_Deleted(Employee employee) => _entityEventStore.Raise(new EntityDeletedEvent<Employee>(employee));

    /// <summary>
    /// The entity received is placed into the event as it arrives; nothing is checked or copied
    /// here.
    /// </summary>
    public virtual Task HandlingUnitType_Created(HandlingUnitType handlingUnitType) => _entityEventStore.Raise(new EntityCreatedEvent<HandlingUnitType>(handlingUnitType));
    public virtual Task HandlingUnitType_Updated(HandlingUnitType handlingUnitType) => _entityEventStore.Raise(new EntityUpdatedEvent<HandlingUnitType>(handlingUnitType));
    public virtual Task HandlingUnitType_Deleted(HandlingUnitType handlingUnitType) => _entityEventStore.Raise(new EntityDeletedEvent<HandlingUnitType>(handlingUnitType));

    /// <summary>
    /// Locations have single callbacks and a Locations_Changed count callback.
    /// </summary>
    public virtual Task Location_Created(Location location) => _entityEventStore.Raise(new EntityCreatedEvent<Location>(location));
    public virtual Task Location_Updated(Location location) => _entityEventStore.Raise(new EntityUpdatedEvent<Location>(location));
    public virtual Task Location_Deleted(Location location) => _entityEventStore.Raise(new EntityDeletedEvent<Location>(location));

    /// <summary>
    /// LocationType, like the grader types, has no bulk callback here.
    /// </summary>
    public virtual Task LocationType_Created(LocationType locationType) => _entityEventStore.Raise(new EntityCreatedEvent<LocationType>(locationType));
    public virtual Task LocationType_Updated(LocationType locationType) => _entityEventStore.Raise(new EntityUpdatedEvent<LocationType>(locationType));
    public virtual Task LocationType_Deleted(LocationType locationType) => _entityEventStore.Raise(new EntityDeletedEvent<LocationType>(locationType));

    /// <summary>
    /// Products are reported both per entity and through Products_Changed.
    /// </summary>
    public virtual Task Product_Created(Product product) => _entityEventStore.Raise(new EntityCreatedEvent<Product>(product));
    public virtual Task Product_Updated(Product product) => _entityEventStore.Raise(new EntityUpdatedEvent<Product>(product));
    public virtual Task Product_Deleted(Product product) => _entityEventStore.Raise(new EntityDeletedEvent<Product>(product));

    /// <summary>
    /// ProductHandlingUnitTypeMapping has only single-entity callbacks.
    /// </summary>
    public virtual Task ProductHandlingUnitTypeMapping_Created(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping) => _entityEventStore.Raise(new EntityCreatedEvent<ProductHandlingUnitTypeMapping>(productHandlingUnitTypeMapping));
    public virtual Task ProductHandlingUnitTypeMapping_Updated(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping) => _entityEventStore.Raise(new EntityUpdatedEvent<ProductHandlingUnitTypeMapping>(productHandlingUnitTypeMapping));
    public virtual Task ProductHandlingUnitTypeMapping_Deleted(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping) => _entityEventStore.Raise(new EntityDeletedEvent<ProductHandlingUnitTypeMapping>(productHandlingUnitTypeMapping));

    /// <summary>
    /// ProductionRun has no bulk callback in this class.
    /// </summary>
    public virtual Task ProductionRun_Created(ProductionRun productionRun) => _entityEventStore.Raise(new EntityCreatedEvent<ProductionRun>(productionRun));
    public virtual Task ProductionRun_Updated(ProductionRun productionRun) => _entityEventStore.Raise(new EntityUpdatedEvent<ProductionRun>(productionRun));
    public virtual Task ProductionRun_Deleted(ProductionRun productionRun) => _entityEventStore.Raise(new EntityDeletedEvent<ProductionRun>(productionRun));

    /// <summary>
    /// ReportFile changes arrive only per entity.
    /// </summary>
    public virtual Task ReportFile_Created(ReportFile reportFile) => _entityEventStore.Raise(new EntityCreatedEvent<ReportFile>(reportFile));
    public virtual Task ReportFile_Updated(ReportFile reportFile) => _entityEventStore.Raise(new EntityUpdatedEvent<ReportFile>(reportFile));
    public virtual Task ReportFile_Deleted(ReportFile reportFile) => _entityEventStore.Raise(new EntityDeletedEvent<ReportFile>(reportFile));

    /// <summary>
    /// Series has single-entity callbacks only.
    /// </summary>
    public virtual Task Series_Created(Series series) => _entityEventStore.Raise(new EntityCreatedEvent<Series>(series));
    public virtual Task Series_Updated(Series series) => _entityEventStore.Raise(new EntityUpdatedEvent<Series>(series));
    public virtual Task Series_Deleted(Series series) => _entityEventStore.Raise(new EntityDeletedEvent<Series>(series));

    /// <summary>
    /// Suppliers have single callbacks and a Suppliers_Changed count callback.
    /// </summary>
    public virtual Task Supplier_Created(Supplier supplier) => _entityEventStore.Raise(new EntityCreatedEvent<Supplier>(supplier));
    public virtual Task Supplier_Updated(Supplier supplier) => _entityEventStore.Raise(new EntityUpdatedEvent<Supplier>(supplier));
    public virtual Task Supplier_Deleted(Supplier supplier) => _entityEventStore.Raise(new EntityDeletedEvent<Supplier>(supplier));

    /// <summary>
    /// These report the terminal record itself. Connection state is raised separately at the end as
    /// its own event types, so a listener on EntityUpdatedEvent&lt;Terminal&gt; does not see
    /// connects or disconnects.
    /// </summary>
    public virtual Task Terminal_Created(Terminal terminal) => _entityEventStore.Raise(new EntityCreatedEvent<Terminal>(terminal));
    public virtual Task Terminal_Updated(Terminal terminal) => _entityEventStore.Raise(new EntityUpdatedEvent<Terminal>(terminal));
    public virtual Task Terminal_Deleted(Terminal terminal) => _entityEventStore.Raise(new EntityDeletedEvent<Terminal>(terminal));

    /// <summary>
    /// TerminalTemplate changes arrive only per entity.
    /// </summary>
    public virtual Task TerminalTemplate_Created(TerminalTemplate terminalTemplate) => _entityEventStore.Raise(new EntityCreatedEvent<TerminalTemplate>(terminalTemplate));
    public virtual Task TerminalTemplate_Updated(TerminalTemplate terminalTemplate) => _entityEventStore.Raise(new EntityUpdatedEvent<TerminalTemplate>(terminalTemplate));
    public virtual Task TerminalTemplate_Deleted(TerminalTemplate terminalTemplate) => _entityEventStore.Raise(new EntityDeletedEvent<TerminalTemplate>(terminalTemplate));

    /// <summary>
    /// UOM is reported both per entity and through UOMs_Changed.
    /// </summary>
    public virtual Task UOM_Created(UOM uom) => _entityEventStore.Raise(new EntityCreatedEvent<UOM>(uom));
    public virtual Task UOM_Updated(UOM uom) => _entityEventStore.Raise(new EntityUpdatedEvent<UOM>(uom));
    public virtual Task UOM_Deleted(UOM uom) => _entityEventStore.Raise(new EntityDeletedEvent<UOM>(uom));

    /// <summary>
    /// User has single-entity callbacks only.
    /// </summary>
    public virtual Task User_Created(User user) => _entityEventStore.Raise(new EntityCreatedEvent<User>(user));
    public virtual Task User_Updated(User user) => _entityEventStore.Raise(new EntityUpdatedEvent<User>(user));
    public virtual Task User_Deleted(User user) => _entityEventStore.Raise(new EntityDeletedEvent<User>(user));

    /// <summary>
    /// Vehicles have single callbacks and a Vehicles_Changed count callback.
    /// </summary>
    public virtual Task Vehicle_Created(Vehicle vehicle) => _entityEventStore.Raise(new EntityCreatedEvent<Vehicle>(vehicle));
    public virtual Task Vehicle_Updated(Vehicle vehicle) => _entityEventStore.Raise(new EntityUpdatedEvent<Vehicle>(vehicle));
    public virtual Task Vehicle_Deleted(Vehicle vehicle) => _entityEventStore.Raise(new EntityDeletedEvent<Vehicle>(vehicle));

    /// <summary>
    /// Bulk callbacks pass only three counts and no entities, so a listener learns how many changed
    /// but must reload to see which. For example, (2, 5, 0) raises
    /// EntitiesChangedEvent&lt;Customer&gt; with 2 created, 5 updated and 0 deleted; the counts are
    /// passed on unchecked, zeros included.
    /// </summary>
    public virtual Task Customers_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Customer>(createdCount, updatedCount, deletedCount));
    public virtual Task Documents_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Document>(createdCount, updatedCount, deletedCount));
    public virtual Task Drivers_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Driver>(createdCount, updatedCount, deletedCount));
    public virtual Task Employees_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Employee>(createdCount, updatedCount, deletedCount));
    public virtual Task Locations_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Location>(createdCount, updatedCount, deletedCount));
    public virtual Task Products_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Product>(createdCount, updatedCount, deletedCount));
    public virtual Task Suppliers_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Supplier>(createdCount, updatedCount, deletedCount));
    public virtual Task Terminals_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Terminal>(createdCount, updatedCount, deletedCount));
    public virtual Task UOMs_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<UOM>(createdCount, updatedCount, deletedCount));
    /// <summary>
    /// UOMCategory is the only type here with a bulk callback but no single-entity callbacks.
    /// </summary>
    public virtual Task UOMCategories_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<UOMCategory>(createdCount, updatedCount, deletedCount));
    public virtual Task Vehicles_Changed(int createdCount, int updatedCount, int deletedCount) => _entityEventStore.Raise(new EntitiesChangedEvent<Vehicle>(createdCount, updatedCount, deletedCount));

    /// <summary>
    /// Connection changes raise dedicated terminal events rather than entity events, and each
    /// carries the Terminal the server sent.
    /// </summary>
    public virtual Task Terminal_Connected(Terminal terminal) => _entityEventStore.Raise(new TerminalConnectedEvent(terminal));
    public virtual Task Terminal_Disconnected(Terminal terminal) => _entityEventStore.Raise(new TerminalDisconnectedEvent(terminal));
}
