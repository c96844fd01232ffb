/*
 * Persists production runs together with their product and supply rows, and records each scanned
 * pack against the run's production order. SaveAsync calls _saveAsync, which reduces navigation
 * objects to foreign key ids and writes the run inside a database transaction. _saveAsync then
 * reconciles the child rows through the two Sync methods and commits, after which SaveAsync raises
 * a created or updated event. IncrementProductionRunProductQuantityByEggGraderIdAsync works on the
 * grader's unfinished run. It finds the run product whose packaging GTIN matches, loads that
 * product's production order, and adds one scan's worth of quantities to the order's produced and
 * issued lines and their allocations. All writes in either path share one transaction, which is
 * rolled back and rethrown on any exception.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Common.Services;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Exceptions;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Services;

namespace Shared.DB.Services;

/// <summary>
/// Adds run-specific lookups and child-row handling on top of the generic entity service; the db
/// context and event store used below are inherited from the base class.
/// </summary>
public class DBProductionRunService : DBBaseEntityService<ProductionRun>, IProductionRunService
{
    private readonly IDocumentService _documentService;
    private readonly ILocationService _locationService;
    private readonly ILotTypeService _lotTypeService;
    private readonly IProductService _productService;
    /// <summary>
    /// Held as a concrete class rather than an interface; used only in the increment path, to
    /// compute stock replenishments for the run product being scanned.
    /// </summary>
    private readonly ProductionReplenishmentService _productionReplenishmentService;
    /// <summary>
    /// Typed repository for run-specific queries; the same instance is also handed to the base
    /// class as its generic repository.
    /// </summary>
    private readonly IProductionRunRepository _productionRunRepository;
    /// <summary>
    /// Child repositories used by the Sync methods, the public save methods and the increment path
    /// to read rows by run id and to add, update and delete them.
    /// </summary>
    private readonly IProductionRunProductRepository _productionRunProductRepository;
    private readonly IProductionRunSupplyRepository _productionRunSupplyRepository;

    /// <summary>
    /// The db context, run repository and event store go to the base class; the remaining
    /// collaborators are kept in fields for the increment path and child saves.
    /// </summary>
    public DBProductionRunService(
        AppDbContext dbContext,
        IDocumentService documentService,
        ILocationService locationService,
        ILotTypeService lotTypeService,
        IProductService productService,
        ProductionReplenishmentService productionReplenishmentService,
        IProductionRunRepository productionRunRepository,
        IProductionRunProductRepository productionRunProductRepository,
        IProductionRunSupplyRepository productionRunSupplyRepository,
        IEntityEventStore entityEventStore
        ) : base(
            dbContext,
            productionRunRepository,
            entityEventStore
    )
    {
        _documentService = documentService;
        _locationService = locationService;
        _lotTypeService = lotTypeService;
        _productService = productService;
        _productionReplenishmentService = productionReplenishmentService;
        _productionRunRepository = productionRunRepository;
        _productionRunProductRepository = productionRunProductRepository;
        _productionRunSupplyRepository = productionRunSupplyRepository;
    }

    /// <summary>
    /// Returns the grader's unfinished run straight from the repository, loading the given include
    /// paths; the increment method treats a null result as no open run and throws.
    /// </summary>
    public async Task<ProductionRun> FindUnfinishedByEggGraderIdAsync(Guid eggGraderId, string[] includes = null)
    {
        return await _productionRunRepository.FindUnfinishedByEggGraderIdAsync(eggGraderId, includes);
    }

    /// <summary>
    /// Lists the runs that are not finished, loading only the requested include paths.
    /// </summary>
    public async Task<List<ProductionRun>> GetUnfinishedAsync(string[] includes = null)
    {
        return await _productionRunRepository.GetUnfinishedAsync(includes);
    }

    /// <summary>
    /// Overrides the base save so that the run and its children are written in one transaction and
    /// the event is raised only after _saveAsync has committed; if the save throws, no event is
    /// raised.
    /// </summary>
    public override async Task<ProductionRun> SaveAsync(ProductionRun productionRun)
    {
        // Taken before saving, because a successful add leaves the run with an Id (the child syncs
        // need it), so checking afterwards would always report an update.
        var isNew = productionRun.Id == null;

        var savedProductionRun = await _saveAsync(productionRun);

        if (isNew)
        {
            await _entityEventStore.Raise(
                new EntityCreatedEvent<ProductionRun>(savedProductionRun)
            );
        }
        else
        {
            await _entityEventStore.Raise(
                new EntityUpdatedEvent<ProductionRun>(savedProductionRun)
            );
        }

        return savedProductionRun;
    }

    /// <summary>
    /// Writes the run and reconciles its child rows. It mutates the object passed in: navigation
    /// properties and both child collections are set to null, so callers should use the returned
    /// run rather than read the argument again.
    /// </summary>
    private async Task<ProductionRun> _saveAsync(ProductionRun productionRun)
    {
        // Each related object is reduced to its id so the write carries only the foreign key value
        // and not the related object graph; when a navigation is null, the existing id field is
        // left as it is.
        if (productionRun.EggProductionSystem != null)
        {
            productionRun.EggProductionSystemId = productionRun.EggProductionSystem.Id;
            productionRun.EggProductionSystem = null;
        }
        if (productionRun.OriginLocation != null)
        {
            productionRun.OriginLocationId = productionRun.OriginLocation.Id;
            productionRun.OriginLocation = null;
        }
        if (productionRun.DestinationLocation != null)
        {
            productionRun.DestinationLocationId = productionRun.DestinationLocation.Id;
            productionRun.DestinationLocation = null;
        }
        if (productionRun.EggGrader != null)
        {
            productionRun.EggGraderId = productionRun.EggGrader.Id;
            productionRun.EggGrader = null;
        }
        if (productionRun.ProductionRunStatus != null)
        {
            productionRun.ProductionRunStatusId = productionRun.ProductionRunStatus.Id;
            productionRun.ProductionRunStatus = null;
        }
        if (productionRun.PackingCenterLocation != null)
        {
            productionRun.PackingCenterLocationId = productionRun.PackingCenterLocation.Id;
            productionRun.PackingCenterLocation = null;
        }

        // Opened after the flattening so that it covers only database work; everything below
        // commits or rolls back together.
        using var transaction = await _dbContext.Database.BeginTransactionAsync();

        try
        {
            // The children are detached before the parent write so that adding or updating the run
            // does not also write them; the Sync methods handle them afterwards. A null collection
            // becomes an empty list, which the sync treats as no rows wanted, so every stored row
            // of that kind for the run is deleted.
            var productionRunProducts = productionRun.ProductionRunProducts ?? [];
            productionRun.ProductionRunProducts = null;

            var productionRunSupplies = productionRun.ProductionRunSupplies ?? [];
            productionRun.ProductionRunSupplies = null;

            // A null Id means a new run; the instance the repository returns replaces the local
            // one, so its Id is available to the Sync calls.
            if (productionRun.Id == null)
            {
                productionRun = await _productionRunRepository.AddAsync(productionRun);
            }
            else
            {
                productionRun = await _productionRunRepository.UpdateAsync(productionRun);
            }

            // Both syncs read productionRun.Id.Value, so they must come after the add or update; a
            // run still without an Id throws here and the catch rolls everything back.
            await SyncProductionRunProducts(productionRun, productionRunProducts);
            await SyncProductionRunSupplies(productionRun, productionRunSupplies);

            await transaction.CommitAsync();

            return productionRun;
        }
        catch
        {
            // Any failure, including one from a child sync, also undoes the run write, and the
            // original exception is rethrown unchanged.
            await transaction.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Makes the stored product rows match the incoming list. Rows without an Id are added, rows
    /// with an Id are updated, and stored rows whose Id is not in the incoming list are deleted.
    /// For example, stored A, B and C with incoming B plus one new row deletes A and C, adds the
    /// new row and updates B.
    /// </summary>
    private async Task SyncProductionRunProducts(ProductionRun productionRun, List<ProductionRunProduct> productionRunProducts)
    {
        var currentProductionRunProducts = await _productionRunProductRepository.GetByProductionRunIdAsync(productionRun.Id.Value);

        // Sync Productions Run Products
        var recordsToAdd = productionRunProducts.Where(ps => ps.Id == null).ToList();
        var recordsToUpdate = productionRunProducts.Where(ps => ps.Id != null).ToList();

        // Only incoming rows that carry an Id protect a stored row, so new rows never prevent a
        // deletion; deletes run before the adds and updates.
        var deleteTheseRecords = currentProductionRunProducts.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();
        foreach (var deleteRecord in deleteTheseRecords)
        {
            await _productionRunProductRepository.DeleteAsync(deleteRecord);
        }

        foreach (var recordToAdd in recordsToAdd)
        {
            // The run's Id is stamped on every row, new or updated, which overrides any run id the
            // caller set.
            recordToAdd.ProductionRunId = productionRun.Id;
            await SaveProductionRunProductAsync(recordToAdd);
        }

        foreach (var recordToUpdate in recordsToUpdate)
        {
            // An incoming Id that does not belong to this run is not rejected; the row is still
            // passed to UpdateAsync with this run's id.
            recordToUpdate.ProductionRunId = productionRun.Id;
            await SaveProductionRunProductAsync(recordToUpdate);
        }
    }

    /// <summary>
    /// Public so a single product row can be saved on its own. It starts no transaction, so when
    /// SyncProductionRunProducts calls it, it joins the one already open. Navigations are flattened
    /// to ids as for the run, and a null Id chooses add over update.
    /// </summary>
    public async Task SaveProductionRunProductAsync(ProductionRunProduct productionRunProduct)
    {
        if (productionRunProduct.ProductionOrderDocument != null)
        {
            productionRunProduct.ProductionOrderDocumentId = productionRunProduct.ProductionOrderDocument.Id;
            productionRunProduct.ProductionOrderDocument = null;
        }
        if (productionRunProduct.Product != null)
        {
            productionRunProduct.ProductId = productionRunProduct.Product.Id;
            productionRunProduct.Product = null;
        }
        if (productionRunProduct.BOM != null)
        {
            productionRunProduct.BOMId = productionRunProduct.BOM.Id;
            productionRunProduct.BOM = null;
        }
        if (productionRunProduct.ProductPackaging != null)
        {
            productionRunProduct.ProductPackagingId = productionRunProduct.ProductPackaging.Id;
            productionRunProduct.ProductPackaging = null;
        }
        if (productionRunProduct.ProductionState != null)
        {
            productionRunProduct.ProductionStateId = productionRunProduct.ProductionState.Id;
            productionRunProduct.ProductionState = null;
        }
        if (productionRunProduct.Id == null)
        {
            await _productionRunProductRepository.AddAsync(productionRunProduct);
        }
        else
        {
            await _productionRunProductRepository.UpdateAsync(productionRunProduct);
        }
    }

    /// <summary>
    /// Same reconciliation as SyncProductionRunProducts, applied to supply rows: delete stored rows
    /// missing from the incoming Ids, then add rows without an Id, then update the rest, each
    /// stamped with this run's Id.
    /// </summary>
    private async Task SyncProductionRunSupplies(ProductionRun productionRun, List<ProductionRunSupply> productionRunSupplies)
    {
        var currentProductionRunSupplies = await _productionRunSupplyRepository.GetByProductionRunIdAsync(productionRun.Id.Value);

        // Sync Productions Run Supplies
        var recordsToAdd = productionRunSupplies.Where(ps => ps.Id == null).ToList();
        var recordsToUpdate = productionRunSupplies.Where(ps => ps.Id != null).ToList();

        var deleteTheseRecords = currentProductionRunSupplies.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();
        foreach (var deleteRecord in deleteTheseRecords)
        {
            await _productionRunSupplyRepository.DeleteAsync(deleteRecord);
        }

        foreach (var recordToAdd in recordsToAdd)
        {
            recordToAdd.ProductionRunId = productionRun.Id;
            await SaveProductionRunSupplyAsync(recordToAdd);
        }

        foreach (var recordToUpdate in recordsToUpdate)
        {
            recordToUpdate.ProductionRunId = productionRun.Id;
            await SaveProductionRunSupplyAsync(recordToUpdate);
        }
    }

    /// <summary>
    /// Flattens the supply's related objects to their ids, then adds or updates the row; like the
    /// product save, it opens no transaction of its own.
    /// </summary>
    public async Task SaveProductionRunSupplyAsync(ProductionRunSupply productionRunSupply)
    {
        if (productionRunSupply.EggProductionSystem != null)
        {
            productionRunSupply.EggProductionSystemId = productionRunSupply.EggProductionSystem.Id;
            productionRunSupply.EggProductionSystem = null;
        }
        if (productionRunSupply.Pavillion != null)
        {
            productionRunSupply.PavillionId = productionRunSupply.Pavillion.Id;
            productionRunSupply.Pavillion = null;
        }
        if (productionRunSupply.Supplier != null)
        {
            productionRunSupply.SupplierId = productionRunSupply.Supplier.Id;
            productionRunSupply.Supplier = null;
        }
        if (productionRunSupply.Lot != null)
        {
            productionRunSupply.LotId = productionRunSupply.Lot.Id;
            productionRunSupply.Lot = null;
        }
        if (productionRunSupply.ProductionRunSupplyStatus != null)
        {
            productionRunSupply.ProductionRunSupplyStatusId = productionRunSupply.ProductionRunSupplyStatus.Id;
            productionRunSupply.ProductionRunSupplyStatus = null;
        }
        if (productionRunSupply.Id == null)
        {
            await _productionRunSupplyRepository.AddAsync(productionRunSupply);
        }
        else
        {
            await _productionRunSupplyRepository.UpdateAsync(productionRunSupply);
        }
    }

    /// <summary>
    /// Records one scan of a pack on the grader's unfinished run. The GTIN picks the run product,
    /// and its production order's QuantityProduced goes up by one. The produced line gains
    /// fresh-egg allocations from accumulator supplies, and issued lines gain BOM components and
    /// packing material. Finally the run product's Quantity goes up by one. The returned run is the
    /// one loaded at the start; it shows the new quantity because the incremented row belongs to
    /// its ProductionRunProducts.
    /// </summary>
    public async Task<ProductionRun> IncrementProductionRunProductQuantityByEggGraderIdAsync(Guid eggGraderId, string gtin)
    {
        using var transaction = await _dbContext.Database.BeginTransactionAsync();

        try
        {
            // These include paths cover the navigations read below, such as BOM line product
            // types, packaging line products and supply Pavillions; a path removed here leaves
            // that data unloaded for the step that reads it.
            var productionRun = await FindUnfinishedByEggGraderIdAsync(eggGraderId,
            [
                "EggGrader",
                "EggGrader.EggGraderType",
                "EggGrader.LayingHouses",
                "EggGrader.Location",
                "PackingCenterLocation",
                "ProductionRunStatus",
                "ProductionRunProducts",
                "ProductionRunProducts.BOM",
                "ProductionRunProducts.BOM.Lines",
                "ProductionRunProducts.BOM.Lines.Product",
                "ProductionRunProducts.BOM.Lines.Product.ProductType",
                "ProductionRunProducts.BOM.Lines.Product.StockTrackingType",
                "ProductionRunProducts.BOM.Lines.Product.UOM",
                "ProductionRunProducts.Product.BOMs",
                "ProductionRunProducts.Product.BOMs.Lines",
                "ProductionRunProducts.Product.BOMs.Lines.Product",
                "ProductionRunProducts.Product.BOMs.Lines.Product.ProductType",
                "ProductionRunProducts.Product.EggGrade",
                "ProductionRunProducts.Product.ProductEggSizeMappings",
                "ProductionRunProducts.Product.ProductEggSizeMappings.EggSize",
                "ProductionRunProducts.Product.ProductType",
                "ProductionRunProducts.Product.ProductPackagings",
                "ProductionRunProducts.Product.ProductPackagings.ProductPackagingLines",
                "ProductionRunProducts.Product.ProductPackagings.ProductPackagingLines.Product",
                "ProductionRunProducts.Product.ProductPackagings.ProductPackagingLines.Product.ProductType",
                "ProductionRunProducts.Product.UOM",
                "ProductionRunProducts.ProductPackaging",
                "ProductionRunProducts.ProductPackaging.ProductPackagingLines",
                "ProductionRunProducts.ProductPackaging.ProductPackagingLines.Product",
                "ProductionRunProducts.ProductPackaging.ProductPackagingLines.Product.ProductType",
                "ProductionRunProducts.ProductPackaging.ProductPackagingLines.Product.StockTrackingType",
                "ProductionRunProducts.ProductPackaging.ProductPackagingLines.Product.UOM",
                "ProductionRunProducts.ProductionOrderDocument",
                "ProductionRunProducts.ProductionState",
                "ProductionRunSupplies",
                "ProductionRunSupplies.Lot",
                "ProductionRunSupplies.EggProductionSystem",
                "ProductionRunSupplies.Supplier",
                "ProductionRunSupplies.Pavillion",
                "ProductionRunSupplies.ProductionRunSupplyStatus"
            ]);

            if (productionRun == null)
                throw new ProductionRunNotFoundException("ProductionRun not found.");

            // If several run products match, the first wins. A run product with no packaging
            // yields a null GTIN, so it matches only when gtin itself is null.
            var productionRunProductQuery = (productionRun.ProductionRunProducts ?? []).Where(prp => prp.ProductPackaging?.GTIN == gtin);
            // Where has already been applied, so the query is never null; only the Count check
            // decides whether a matching product exists.
            if (productionRunProductQuery == null || productionRunProductQuery.Count() == 0)
                throw new ProductionRunProductNotFoundException();

            var productionRunProduct = productionRunProductQuery.First();

            if (productionRunProduct.ProductionOrderDocument == null)
                throw new ProductionOrderNotFoundException();

            // Get the Production Order
            var productionOrder = await _documentService.FindByIdAsync(
                productionRunProduct.ProductionOrderDocument.Id!.Value,
                [
                    "DestinationLocation",
                    "DocumentType",
                    "DocumentStatus",
                    "BOM",
                    "BOM.Lines",
                    "DocumentLines",
                    "DocumentLines.Product",
                    "DocumentLines.Product.ProductPackagings",
                    "DocumentLines.Product.ProductType",
                    "DocumentLines.Product.StockTrackingType",
                    "DocumentLines.UOM",
                    "DocumentLines.DocumentLineAllocations",
                    "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit",
                    "DocumentLines.DocumentLineAllocations.Lot",
                    "DocumentLines.DocumentLineAllocations.Lot.EggProductionSystem",
                    "DocumentLines.DocumentLineAllocations.Lot.LotType",
                    "DocumentLines.DocumentLineAllocations.Lot.Product",
                    "DocumentLines.DocumentLineAllocations.Lot.Series",
                    "DocumentLines.DocumentLineAllocations.OriginHandlingUnit",
                    "DocumentLines.DocumentLineAllocations.OriginLocation",
                    "DocumentLines.DocumentLineAllocations.Product",
                    "DocumentLines.DocumentLineAllocations.Product.ProductType",
                    "DocumentLines.DocumentLineAllocations.Product.StockTrackingType",
                    "DocumentLines.DocumentLineAllocations.UOM",
                    "OriginLocation",
                    "Product",
                    "Product.EggProductionSystem",
                    "Product.ProductPackagings",
                    "Product.ProductType",
                    "Product.StockTrackingType",
                    "ProductPackaging",
                    "Series"
                ]);

            // A null order raises the same exception as a run product that has no order document.
            if (productionOrder == null)
            {
                throw new ProductionOrderNotFoundException();
            }

            // An order loaded without lines gets an empty list so that the lines created below can
            // be added to it.
            if (productionOrder.DocumentLines == null)
                productionOrder.DocumentLines = new List<DocumentLine>();

            // Counts one produced unit per scan, regardless of pack size.
            productionOrder.QuantityProduced += 1;

            // Computed once, before any lines change. For each BOM or packing product, only the
            // stock level on the first line of its replenishment is used to pick the source
            // handling unit and lot.
            var replenishments = await _productionReplenishmentService.CalculateReplenishmentsAsync(new(productionRun), productionRunProduct.Id);

            // Both factors default to 1. With a packaging of Quantity 12 and a BOM with
            // FreshEggQuantity 1, one scan stands for 12 fresh eggs; with neither packaging nor
            // BOM, it stands for 1.
            double freshQuantity = 1;
            double packQuantity = 1;
            if (productionRunProduct.ProductPackaging != null)
            {
                packQuantity = productionRunProduct.ProductPackaging.Quantity;
            }
            if (productionRunProduct.BOM != null)
            {
                freshQuantity = productionRunProduct.BOM.FreshEggQuantity;
            }

            // Handle the Fresh Product Line
            var freshProductLine = productionOrder.DocumentLines.FirstOrDefault(dl => dl.DocumentLineType == DocumentLineType.Produced);
            // Only the first Produced line is used. When none exists, it is created with its
            // planned total, e.g. 1 * 12 * 100 = 1200 for 100 planned units; OrderedQuantity is
            // set only here, so a later change to QuantityPlanned does not alter an existing line.
            if (freshProductLine == null)
            {
                freshProductLine = new DocumentLine()
                {
                    DocumentLineType = DocumentLineType.Produced,
                    OrderedQuantity = freshQuantity * packQuantity * productionOrder.QuantityPlanned,
                    Quantity = 0,
                    DocumentId = productionOrder.Id.Value,
                    UOMId = UOM.BaseUnitId
                };
                productionOrder.DocumentLines.Add(freshProductLine);
            }

            if (freshProductLine.DocumentLineAllocations == null)
                freshProductLine.DocumentLineAllocations = new List<DocumentLineAllocation>();

            var productionRunSupplies = productionRun.ProductionRunSupplies ?? [];
            // Counted once before the loop; the division below happens only inside the accumulator
            // branch, where this count is at least 1, so it never divides by zero.
            var accumulatorSupplyCount = productionRunSupplies.Count(prs => prs.InfeedTypeCode == InfeedTypeCode.Accumulator);
            // The production location is the destination of every allocation this method creates:
            // fresh, BOM and packing material.
            var fromLocation = await _locationService.FindByIdAsync(Location.ProductionId);
            // Only accumulator supplies add fresh-egg allocations; supplies with any other infeed
            // type are skipped and add nothing to the produced line.
            foreach (var productionRunSupply in productionRunSupplies)
            {
                if (productionRunSupply.InfeedTypeCode == InfeedTypeCode.Accumulator)
                {
                    if (productionRunSupply.Pavillion == null)
                        throw new Exception("Pavillion is required for Accumulator infeed type.");

                    // The raw egg product is chosen by the supply's egg production system; zero or
                    // several active matches stop the whole scan with an exception, and the
                    // transaction is rolled back.
                    var products = await _productService.GetAllAsync(new ProductFilter()
                    {
                        ActivityStatusId = ActivityStatus.ActiveId,
                        ProductTypeIds = [ProductType.RawEggId],
                        EggProductionSystemId = productionRunSupply.EggProductionSystemId
                    }, ["EggProductionSystem", "ProductType", "StockTrackingType"]);
                    if (products.Count() != 1)
                        throw new Exception("There should be exactly one product for the given EggProductionSystem and ProductType.");

                    var lotType = await _lotTypeService.FindByIdAsync(LotType.HatcheryId);
                    if (lotType == null)
                        throw new Exception("Hatchery Lot Type not found.");

                    var supplyProduct = products.First();
                    // A lot is built in memory from the lot type, the order's series, the product,
                    // DateTime.Today, the production system and the Pavillion's producer code. The
                    // lookup below compares lots by field values, not by Id, so repeated scans can
                    // reuse the allocation already made for an equal lot.
                    var supplyLot = LotHelperService.CreateHatcheryLot(lotType, productionOrder.Series, supplyProduct, DateTime.Today, productionRunSupply.EggProductionSystem, productionRunSupply.Pavillion.EggProducerCode);

                    // An allocation matches on lay date, production system, producer code, product
                    // and the Pavillion as origin; a difference in any of these, such as a new lay
                    // date, starts a new allocation at zero.
                    var supplyAllocation = freshProductLine.DocumentLineAllocations.FirstOrDefault(dla =>
                        dla.Lot != null &&
                        dla.Lot.LayDate == supplyLot.LayDate &&
                        dla.Lot.EggProductionSystemId == supplyLot.EggProductionSystem.Id &&
                        dla.Lot.EggProducerCode == supplyLot.EggProducerCode &&
                        dla.ProductId == supplyProduct.Id &&
                        dla.OriginLocationId == productionRunSupply.Pavillion.Id);
                    if (supplyAllocation == null)
                    {
                        supplyAllocation = new DocumentLineAllocation()
                        {
                            DocumentId = productionOrder.Id.Value,
                            DocumentLineId = freshProductLine.Id,
                            Product = supplyProduct,
                            ProductId = supplyProduct.Id,
                            UOM = supplyProduct.UOM,
                            UOMId = supplyProduct.UOMId,
                            Quantity = 0,
                            Lot = supplyLot,
                            LotId = supplyLot?.Id,
                            OriginLocation = productionRunSupply.Pavillion,
                            DestinationLocation = fromLocation,
                        };
                        freshProductLine.DocumentLineAllocations.Add(supplyAllocation);
                    }

                    // One scan consumes freshQuantity * packQuantity eggs, shared evenly by the
                    // run's accumulator supplies. For example, a BOM with FreshEggQuantity 1 and a
                    // packaging of 12 adds 12 to this allocation for each scan, or 6 when two
                    // accumulator supplies feed the run.
                    supplyAllocation.Quantity += freshQuantity * packQuantity / accumulatorSupplyCount;

                    // The line total is recomputed from all its allocations, including those from
                    // earlier scans, rather than incremented, so after this step it equals their
                    // sum.
                    freshProductLine.Quantity = freshProductLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
                }
            }

            // Handle BOMLines
            var productionOrderLines = productionOrder.DocumentLines.Where(dl => dl.DocumentLineType == DocumentLineType.Issued).ToList();
            // Issued lines were captured once in productionOrderLines, so lines created during
            // this method are added to the order but not to that list. BOM components of type
            // packingmaterial are skipped here; the packaging loop below issues them instead.
            if (productionRunProduct.BOM?.Lines != null && productionRunProduct.BOM.Lines.Count > 0)
            {
                foreach (var bom in productionRunProduct.BOM.Lines)
                {
                    var product = bom.Product;

                    // The ProductType code comparison is exact and case-sensitive, and it needs
                    // each BOM line's Product and ProductType loaded by the include paths.
                    if (product.ProductType.Code == "packingmaterial")
                        continue;

                    // An issued line is found by product alone; a new one is planned as
                    // ProductQuantity * packQuantity * QuantityPlanned, e.g. 0.5 * 12 * 100 = 600.
                    var issuedLine = productionOrderLines.FirstOrDefault(cl => cl.Product?.Id == product.Id);
                    if (issuedLine == null)
                    {
                        issuedLine = new DocumentLine()
                        {
                            Product = product,
                            ProductId = product.Id,
                            UOM = product.UOM,
                            UOMId = product.UOMId,
                            DocumentLineType = DocumentLineType.Issued,
                            OrderedQuantity = bom.ProductQuantity * packQuantity * productionOrder.QuantityPlanned,
                            Quantity = 0,
                            DocumentId = productionOrder.Id.Value
                        };
                        productionOrder.DocumentLines.Add(issuedLine);
                    }

                    if (issuedLine.DocumentLineAllocations == null)
                        issuedLine.DocumentLineAllocations = new List<DocumentLineAllocation>();

                    // With no replenishment for the product, both handling unit and lot are null,
                    // and the lookup then matches an existing allocation that has neither a
                    // handling unit nor a lot.
                    var replenishment = replenishments.FirstOrDefault(r => r.Product.Id == product.Id);
                    var stockLevel = replenishment?.Lines.FirstOrDefault()?.StockLevel;

                    var originHandlingUnit = stockLevel?.HandlingUnit;
                    var lot = stockLevel?.Lot;
                    var supplyAllocation = issuedLine.DocumentLineAllocations.FirstOrDefault(dla =>
                        dla.OriginHandlingUnitId == originHandlingUnit?.Id &&
                        dla.LotId == lot?.Id &&
                        dla.ProductId == product.Id);
                    if (supplyAllocation == null)
                    {
                        supplyAllocation = new DocumentLineAllocation()
                        {
                            DocumentId = productionOrder.Id.Value,
                            DocumentLineId = issuedLine.Id,
                            Product = product,
                            ProductId = product.Id,
                            UOM = product.UOM,
                            UOMId = product.UOMId,
                            Quantity = 0,
                            OriginHandlingUnitId = originHandlingUnit?.Id,
                            Lot = lot,
                            LotId = lot?.Id,
                            OriginLocation = productionOrder.OriginLocation,
                            DestinationLocation = fromLocation,
                        };
                        issuedLine.DocumentLineAllocations.Add(supplyAllocation);
                    }

                    // Each scan adds the component quantity for a whole pack, e.g. ProductQuantity
                    // 0.5 with a packaging of 12 adds 6; unlike the fresh line, this is not split
                    // across supplies.
                    supplyAllocation.Quantity += bom.ProductQuantity * packQuantity;

                    // As with the produced line, the issued line's total is rebuilt from its
                    // allocations on every scan.
                    issuedLine.Quantity = issuedLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
                }
            }

            // Handle PackingMaterialLines
            if (productionRunProduct.ProductPackaging?.ProductPackagingLines != null && productionRunProduct.ProductPackaging.ProductPackagingLines.Count > 0)
            {
                // Only packaging lines whose product is packingmaterial are issued here, mirroring
                // the skip in the BOM loop, so BOM lines never issue packing material and
                // packaging lines issue nothing else.
                foreach (var packagingLine in productionRunProduct.ProductPackaging.ProductPackagingLines)
                {
                    var product = packagingLine.Product;

                    if (product.ProductType.Code != "packingmaterial")
                        continue;

                    // A new packing material line is planned as packagingLine.Quantity *
                    // QuantityPlanned, e.g. 1 * 100 = 100; packQuantity is not applied here,
                    // unlike in the BOM loop.
                    var issuedLine = productionOrderLines.FirstOrDefault(cl => cl.Product?.Id == product.Id);
                    if (issuedLine == null)
                    {
                        issuedLine = new DocumentLine()
                        {
                            Product = product,
                            ProductId = product.Id,
                            UOM = product.UOM,
                            UOMId = product.UOMId,
                            DocumentLineType = DocumentLineType.Issued,
                            OrderedQuantity = packagingLine.Quantity * productionOrder.QuantityPlanned,
                            Quantity = 0,
                            DocumentId = productionOrder.Id.Value
                        };
                        productionOrder.DocumentLines.Add(issuedLine);
                    }

                    // Packing material line quantity grows by packagingLine.Quantity per scan. The BOM
                    // loop, by contrast, recomputes its line quantity from its allocations.
                    issuedLine.Quantity += packagingLine.Quantity;

                    if (issuedLine.DocumentLineAllocations == null)
                        issuedLine.DocumentLineAllocations = new List<DocumentLineAllocation>();

                    // The handling unit and lot are chosen from the replenishment in the same way
                    // as in the BOM loop, and so is the allocation lookup.
                    var replenishment = replenishments.FirstOrDefault(r => r.Product.Id == product.Id);
                    var stockLevel = replenishment?.Lines.FirstOrDefault()?.StockLevel;

                    var originHandlingUnit = stockLevel?.HandlingUnit;
                    var lot = stockLevel?.Lot;
                    var supplyAllocation = issuedLine.DocumentLineAllocations.FirstOrDefault(dla =>
                        dla.OriginHandlingUnitId == originHandlingUnit?.Id &&
                        dla.LotId == lot?.Id &&
                        dla.ProductId == product.Id);
                    if (supplyAllocation == null)
                    {
                        supplyAllocation = new DocumentLineAllocation()
                        {
                            DocumentId = productionOrder.Id.Value,
                            DocumentLineId = issuedLine.Id,
                            Product = product,
                            ProductId = product.Id,
                            UOM = product.UOM,
                            UOMId = product.UOMId,
                            Quantity = 0,
                            OriginHandlingUnitId = originHandlingUnit?.Id,
                            Lot = lot,
                            LotId = lot?.Id,
                            OriginLocation = productionOrder.OriginLocation,
                            DestinationLocation = fromLocation,
                        };
                        issuedLine.DocumentLineAllocations.Add(supplyAllocation);
                    }

                    // The allocation also grows by packagingLine.Quantity per scan, so it stays in step
                    // with the line's own increment above.
                    supplyAllocation.Quantity += packagingLine.Quantity;
                }
            }

            // Raised only after all order lines have been updated; the order is then saved before
            // the run product row, and both writes commit together.
            productionRunProduct.Quantity += 1;

            await _documentService.SaveDocumentAsync(productionOrder);
            await _productionRunProductRepository.UpdateAsync(productionRunProduct);

            await transaction.CommitAsync();

            return productionRun;
        }
        catch (Exception e)
        {
            // An exception from any lookup, check or save rolls back every write of this scan,
            // including the QuantityProduced change, and is rethrown.
            await transaction.RollbackAsync();
            throw;
        }
    }
}
