/*
 * Computes inventory from document line allocations and packaging material allocations. Each
 * allocation whose document's current status moves stock becomes a signed movement: a negative row
 * at its origin and a positive row at its destination. BuildMovementQuery joins the four streams
 * (stock out, packaging out, stock in, packaging in). The stock-level and history methods group
 * those movements, load the referenced entities by id and convert quantities to the product's base
 * unit. GetStockLevelsAsync builds on GetRawStockLevelsAsync, and GetHandlingUnitsInLocationAsync
 * builds on GetStockLevelsAsync. The balance and current-stock methods skip the projection and
 * aggregate allocations or document lines directly in the database, all through the one shared
 * context.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Filters;
using Shared.Data.Entities;
using Shared.Data.DbContexts;
using Shared.Data.Models;
using Shared.DB.Interfaces;
using Data.Entities.Interfaces;
using Data.Entities.Enums;

namespace Shared.DB.Repositories;

/// <summary>
/// Read-only inventory queries. No method here adds, changes or saves entities, and every query
/// that reads allocations or lines runs with AsNoTracking.
/// </summary>
public class DBInventoryRepository : IInventoryRepository
{
    /// <summary>
    /// Every query in this class runs against this one context, so a caller must not run two of
    /// these methods at the same time on the same instance.
    /// </summary>
    protected readonly AppDbContext _dbContext;
    protected readonly IProductRepository _productRepository;
    protected readonly IProductTypeRepository _productTypeRepository;
    protected readonly IStockTrackingTypeRepository _stockTrackingTypeRepository;

    /// <summary>
    /// Only stores the injected dependencies; no query runs until a method is called.
    /// </summary>
    public DBInventoryRepository(AppDbContext dbContext, IProductRepository productRepository, IProductTypeRepository productTypeRepository, IStockTrackingTypeRepository stockTrackingTypeRepository)
    {
        _dbContext = dbContext;
        _productRepository = productRepository;
        _productTypeRepository = productTypeRepository;
        _stockTrackingTypeRepository = stockTrackingTypeRepository;
    }

    /// <summary>
    /// Narrows an allocation query by each filter field that is set, combining them with AND, and
    /// returns the query unchanged for a null filter. isOrigin picks which side of the allocation
    /// the location, building, handling unit and excluded-location tests look at, so the filter
    /// matches the side that the caller is counting.
    /// </summary>
    private IQueryable<T> ApplyFilters<T>(IQueryable<T> query, InventoryFilter filter, bool isOrigin, bool isPM) where T : class, IAllocationEntity
    {
        if (filter == null)
            return query;

        // Only the calendar-day parts are compared, so an end value with a time of day still keeps
        // every document dated on that whole day.
        if (filter.EndDate.HasValue)
            query = query.Where(dla => dla.Document.Date.Date <= filter.EndDate.Value.Date);

        if (filter.ProductId.HasValue)
            query = query.Where(dla => dla.ProductId == filter.ProductId);

        // A non-null but empty list matches nothing, and products with no type are dropped
        // whenever a list is given.
        if (filter.ProductTypeIds != null)
            query = query.Where(dla => dla.Product.ProductTypeId != null && filter.ProductTypeIds.Contains(dla.Product.ProductTypeId.Value));

        if (filter.LocationId.HasValue)
            query = query.Where(dla => isOrigin 
                ? dla.OriginLocationId == filter.LocationId 
                : dla.DestinationLocationId == filter.LocationId);

        // The building is matched through the location's ParentId, so only locations whose direct
        // parent is the building pass.
        if (filter.BuildingId.HasValue)
            query = query.Where(dla => isOrigin
                ? dla.OriginLocation != null && dla.OriginLocation.ParentId == filter.BuildingId
                : dla.DestinationLocation != null && dla.DestinationLocation.ParentId == filter.BuildingId);

        if (filter.HandlingUnitId.HasValue)
            query = query.Where(dla => isOrigin
                ? dla.OriginHandlingUnitId == filter.HandlingUnitId
                : dla.DestinationHandlingUnitId == filter.HandlingUnitId);

        // This is a partial match: a lot passes when its code contains the given text anywhere.
        // Allocations without a lot are dropped.
        if (!string.IsNullOrWhiteSpace(filter.LotCode))
            query = query.Where(dla => dla.Lot != null && dla.Lot.Code.Contains(filter.LotCode));

        if (!string.IsNullOrWhiteSpace(filter.EggProducerCode))
            query = query.Where(dla => dla.Lot != null && dla.Lot.EggProducerCode != null && dla.Lot.EggProducerCode.Contains(filter.EggProducerCode));

        // Besides removing the listed locations, this also drops rows with no location on the
        // chosen side.
        if (filter.ExcludedLocationIds != null)
            query = query.Where(dla => isOrigin
                ? dla.OriginLocationId != null && !filter.ExcludedLocationIds.Contains(dla.OriginLocationId.Value)
                : dla.DestinationLocationId != null && !filter.ExcludedLocationIds.Contains(dla.DestinationLocationId.Value));

        // Rows with no product are dropped here as well, even when the product is not in the list.
        if (filter.ExcludedProductIds != null)
            query = query.Where(dla => dla.ProductId != null && !filter.ExcludedProductIds.Contains(dla.ProductId.Value));

        return query;
    }

    /// <summary>
    /// Builds one signed movement stream from document line allocations for a single side. Only
    /// non-virtual locations whose type has stock count. For example, a transfer of 10 from stocked
    /// location A to a virtual location produces only a -10 row for A.
    /// </summary>
    private IQueryable<MovementProjection> BuildStockQuery(InventoryFilter filter, bool isOrigin)
    {
        var query = _dbContext.DocumentLineAllocations
            .AsNoTracking();
        
        if (isOrigin)
            query = query.Where(dla => dla.OriginLocation != null && !dla.OriginLocation.IsVirtual && dla.OriginLocation.Type != null && dla.OriginLocation.Type.HasStock);
        else
            query = query.Where(dla => dla.DestinationLocation != null && !dla.DestinationLocation.IsVirtual && dla.DestinationLocation.Type != null && dla.DestinationLocation.Type.HasStock);

         // An allocation is kept only if its document type maps the document's current status to
         // moving stock out (origin side) or in (destination side). So a document whose status
         // moves stock out but not yet in contributes only its negative rows.
         var filteredQuery = ApplyFilters(query, filter, isOrigin, false)
            .Where(dla => 
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping => 
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id 
                        && (isOrigin ? mapping.MovesStockOut : mapping.MovesStockIn))
            );

        // The quantity is negated on the origin side, so summing both streams gives the net. For
        // example, moving 10 from A to B yields -10 at A and +10 at B. The location id is never
        // null here because of the location check above. The date comes from CreatedAt, while the
        // EndDate filter tests Document.Date.
        return filteredQuery
            .Select(dla => new MovementProjection
            {
                DocumentId = dla.DocumentId.Value,
                ProductId = dla.ProductId.Value,
                ProductPackagingId = dla.ProductPackagingId,
                HandlingUnitId = isOrigin ? dla.OriginHandlingUnitId : dla.DestinationHandlingUnitId,
                LotId = dla.LotId,
                LocationId = (isOrigin ? dla.OriginLocationId : dla.DestinationLocationId).Value,
                Quantity = isOrigin ? -dla.Quantity : dla.Quantity,
                UOMId = dla.UOMId.Value,
                UOMFactor = dla.UOMFactor,
                Date = dla.Document.CreatedAt,
                
                Direction = isOrigin ? StockMovementDirection.Out : StockMovementDirection.In,
                Status = StockStatus.Available
            });
    }

    /// <summary>
    /// Same idea for packaging material allocations, but with no virtual or stock-holding location
    /// test and no packaging. Virgin movements are Available on both sides. Consumed movements are
    /// Available when leaving the origin and Consumed at the destination. Any other type is
    /// Consumed on both sides. For example, a Consumed-type move of 5 from A to B gives -5
    /// Available at A and +5 Consumed at B.
    /// </summary>
    private IQueryable<MovementProjection> BuildPackagingStockQuery(InventoryFilter filter, bool isOrigin)
    {
        var query = _dbContext.PackagingMaterialAllocations.AsNoTracking();

        var filteredQuery = ApplyFilters(query, filter, isOrigin, true)
            .Where(dla => 
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping => 
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id 
                        && (isOrigin ? mapping.MovesStockOut : mapping.MovesStockIn))
            );

        return filteredQuery
            .Select(dla => new MovementProjection
            {
                DocumentId = dla.DocumentId.Value,
                ProductId = dla.ProductId.Value,
                ProductPackagingId = null,
                HandlingUnitId = isOrigin ? dla.OriginHandlingUnitId : dla.DestinationHandlingUnitId,
                LotId = dla.LotId,
                LocationId = (isOrigin ? dla.OriginLocationId : dla.DestinationLocationId).Value,
                Quantity = isOrigin ? -dla.Quantity : dla.Quantity,
                UOMId = dla.UOMId.Value,
                UOMFactor = dla.UOMFactor,
                Date = dla.Document.CreatedAt,
                
                Direction = isOrigin ? StockMovementDirection.Out : StockMovementDirection.In,
                Status = dla.StockMovementType == StockMovementType.Virgin
                    ? StockStatus.Available
                    : (dla.StockMovementType == StockMovementType.Consumed
                        ? (isOrigin ? StockStatus.Available : StockStatus.Consumed)
                        : StockStatus.Consumed)
            });
    }

    /// <summary>
    /// Concat keeps every row (no duplicate removal), so each allocation is counted once per side.
    /// The order of the streams does not matter because every caller groups or sorts the result.
    /// All four streams share the MovementProjection shape, which is what makes Concat possible.
    /// </summary>
    private IQueryable<MovementProjection> BuildMovementQuery(InventoryFilter filter)
    {
        var stockOut = BuildStockQuery(filter, true);
        var pmOut = BuildPackagingStockQuery(filter, true);
        var stockIn = BuildStockQuery(filter, false);
        var pmIn = BuildPackagingStockQuery(filter, false);

        return stockOut.Concat(pmOut).Concat(stockIn).Concat(pmIn);
    }

    /// <summary>
    /// Groups in the database by document, product, packaging, handling unit, lot, location, unit
    /// and status. The result is one net quantity per document for each combination, with different
    /// statuses kept apart. Ids are then resolved to entities and each row is given a base-unit
    /// quantity.
    /// </summary>
    public async Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null)
    {
        var query = BuildMovementQuery(filter);
        var movements = await query
            .GroupBy(m => new { m.DocumentId, m.ProductId, m.ProductPackagingId, m.HandlingUnitId, m.LotId, m.LocationId, m.UOMId, m.Status })
            .Select(g => new
            {
                Keys = g.Key,
                Quantity = g.Sum(x => x.Quantity)
            })
            .ToListAsync();

        // Returning before the lookups avoids loading entity tables when there is nothing to
        // resolve.
        if (!movements.Any())
            return new List<RawStockLevel>();

        // The UOM, product and location id lists restrict the matching lookups below.
        var uomIds = movements.Select(m => m.Keys.UOMId).Distinct().ToList();
        var productIds = movements.Select(m => m.Keys.ProductId).Distinct().ToList();
        var locationIds = movements.Select(m => m.Keys.LocationId).Distinct().ToList();
        var productPackagingIds = movements.Select(m => m.Keys.ProductPackagingId).Where(pid => pid.HasValue).Distinct().ToList();
        var lotIds = movements.Select(m => m.Keys.LotId).Where(lid => lid.HasValue).Distinct().ToList();
        var handlingUnitIds = movements.Select(m => m.Keys.HandlingUnitId).Where(hid => hid.HasValue).Distinct().ToList();

        var uoms = await _dbContext.UOMs.Where(u => uomIds.Contains(u.Id.Value)).ToDictionaryAsync(u => u.Id.Value);
        // Products load with their base UOM, which the BaseUOM and BaseQuantity fields read.
        var products = await _dbContext.Products.Include(p => p.UOM).Where(p => productIds.Contains(p.Id.Value)).ToDictionaryAsync(p => p.Id.Value);
        var locations = await _dbContext.Locations.Where(l => locationIds.Contains(l.Id.Value)).ToDictionaryAsync(l => l.Id.Value);
        var productPackagings = await _dbContext.ProductPackagings.ToDictionaryAsync(p => p.Id.Value);
        var lots = await _dbContext.Lots.ToDictionaryAsync(l => l.Id.Value);
        var handlingUnits = await _dbContext.HandlingUnits.ToDictionaryAsync(h => h.Id.Value);

        // Rows whose unit was not found are dropped. Products, locations, packagings, lots and
        // handling units use the dictionary indexer, which throws KeyNotFoundException for a
        // missing id. BaseQuantity example: 3 of a unit with factor 12, for a product whose base
        // unit has factor 1, gives 3 × 12 / 1 = 36.
        return movements
            .Where(m => uoms.ContainsKey(m.Keys.UOMId))
            .Select(m => new RawStockLevel
            {
                DocumentId = m.Keys.DocumentId,
                Product = products[m.Keys.ProductId],
                ProductPackaging = m.Keys.ProductPackagingId.HasValue ? productPackagings[m.Keys.ProductPackagingId.Value] : null,
                Location = locations[m.Keys.LocationId],
                HandlingUnit = m.Keys.HandlingUnitId.HasValue ? handlingUnits[m.Keys.HandlingUnitId.Value]: null,
                Lot = m.Keys.LotId.HasValue ? lots[m.Keys.LotId.Value] : null,
                Quantity = m.Quantity,
                UOM = uoms[m.Keys.UOMId],
                UOMFactor = uoms[m.Keys.UOMId].Factor,
                Status = m.Keys.Status,
                BaseUOM = products[m.Keys.ProductId].UOM,
                BaseQuantity = m.Quantity * (double)uoms[m.Keys.UOMId].Factor / (double)products[m.Keys.ProductId].UOM.Factor
            })
            .ToList();
    }

    /// <summary>
    /// Regroups the raw rows in memory without document and status, giving one level per product,
    /// packaging, handling unit, lot, location and unit. Quantity sums every status, while
    /// Available sums only Available rows. For example, +10 Available and +4 Consumed give Quantity
    /// 14 and Available 10. The same product held in two units stays as two levels; use
    /// BaseQuantity to compare them.
    /// </summary>
    public async Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null) =>
        (await GetRawStockLevelsAsync(filter))
            .GroupBy(m => new
            {
                ProductId = m.Product.Id,
                ProductPackagingId = m.ProductPackaging?.Id,
                HandlingUnitId = m.HandlingUnit?.Id,
                LotId = m.Lot?.Id,
                LocationId = m.Location.Id,
                UOMId = m.UOM.Id
            })
            .Select(g =>
            {
                // Every row in the group shares the key, so the first row's descriptive fields
                // stand for the whole group. GroupBy never yields an empty group, so First cannot
                // throw.
                var first = g.First();
                return new StockLevel
                {
                    Product = first.Product,
                    ProductPackaging = first.ProductPackaging,
                    Location = first.Location,
                    HandlingUnit = first.HandlingUnit,
                    Lot = first.Lot,
                    UOMFactor = first.UOMFactor,
                    UOM = first.UOM,
                    Quantity = g.Sum(x => x.Quantity),
                    Available = g.Where(x => x.Status == StockStatus.Available).Sum(x => x.Quantity),
                    BaseUOM = first.BaseUOM,
                    BaseQuantity = g.Sum(x => x.BaseQuantity),
                    BaseAvailable = g.Where(x => x.Status == StockStatus.Available).Sum(x => x.BaseQuantity)
                };
            })
            .ToList();

    /// <summary>
    /// Lists the handling units that have any stock level at one location, optionally limited to
    /// one product type. No quantity test is applied, so a unit whose movements net to zero there
    /// is still returned.
    /// </summary>
    public async Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null)
    {
        var stockLevels = await GetStockLevelsAsync(new InventoryFilter
        {
            LocationId = locationId,
            ProductTypeIds = productTypeId.HasValue ? [productTypeId.Value] : null
        });

        // Distinct collapses a unit that appears under several products, lots or units into one
        // id.
        var handlingUnitIds = stockLevels
            .Select(sl => sl.HandlingUnit?.Id)
            .Distinct()
            .ToList();

        var query = _dbContext.HandlingUnits.AsNoTracking();

        query = query.Where(entity => handlingUnitIds.Contains(entity.Id.Value));
        // Each entry is a navigation path given as a string and is included as written.
        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        // The result is ordered by LabelCode.
        query = query.OrderBy(entity => entity.LabelCode);
        return await query.ToListAsync();
    }

    /// <summary>
    /// Builds one product's movement history with a running balance, newest first. Date, Direction
    /// and Status are part of the grouping key, so a document's in and out rows stay as separate
    /// rows. StartDate is applied only after the balance is computed.
    /// </summary>
    public async Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null)
    {
        var query = BuildMovementQuery(filter);

        var dbMovements = await query
            .Where(m => m.ProductId == productId)
            .GroupBy(m => new { m.DocumentId, m.ProductId, m.ProductPackagingId, m.HandlingUnitId, m.LotId, m.LocationId, m.UOMId, m.Date, m.Direction, m.Status })
            .Select(g => new
            {
                Keys = g.Key,
                Quantity = g.Sum(x => x.Quantity)
            })
            .ToListAsync();

        // Returning here before the product lookup means an id with no movements gives an empty
        // list. Otherwise FirstAsync below throws if the product does not exist.
        if (!dbMovements.Any())
        {
            return [];
        }

        var uomIds = dbMovements.Select(m => m.Keys.UOMId).Distinct().ToList();
        var productPackagingIds = dbMovements.Select(m => m.Keys.ProductPackagingId).Where(pid => pid.HasValue).Distinct().ToList();
        var lotIds = dbMovements.Select(m => m.Keys.LotId).Where(lid => lid.HasValue).Distinct().ToList();
        var handlingUnitIds = dbMovements.Select(m => m.Keys.HandlingUnitId).Where(hid => hid.HasValue).Distinct().ToList();
        var locationIds = dbMovements.Select(m => m.Keys.LocationId).Distinct().ToList();

        // One context runs one query at a time, so each lookup is awaited before the next starts.
        var uoms = await _dbContext.UOMs.Where(u => uomIds.Contains(u.Id.Value)).ToDictionaryAsync(u => u.Id.Value);
        var productPackagings = await _dbContext.ProductPackagings.Where(ci => productPackagingIds.Contains(ci.Id.Value)).ToDictionaryAsync(ci => ci.Id.Value);
        var lots = await _dbContext.Lots.Where(l => lotIds.Contains(l.Id.Value)).ToDictionaryAsync(l => l.Id.Value);
        var handlingUnits = await _dbContext.HandlingUnits.Where(hu => handlingUnitIds.Contains(hu.Id.Value)).ToDictionaryAsync(hu => hu.Id.Value);
        var product = await _dbContext.Products.Include(p => p.UOM).FirstAsync(p => p.Id == productId);
        var locations = await _dbContext.Locations.Where(l => locationIds.Contains(l.Id.Value)).ToDictionaryAsync(l => l.Id.Value);

        // The anonymous wrapper keeps Direction and the signed Quantity next to each movement for
        // the balance loop. Rows whose unit was not found are dropped, as in the raw stock levels.
        var movements = dbMovements
            .Where(m => uoms.ContainsKey(m.Keys.UOMId))
        .OrderByDescending(m => m.Keys.Date)
        .Select(m => new
        {
            Movement = new StockMovement
            {
                Product = product,
                ProductPackaging = m.Keys.ProductPackagingId.HasValue ? productPackagings[m.Keys.ProductPackagingId.Value] : null,
                HandlingUnit = m.Keys.HandlingUnitId.HasValue ? handlingUnits[m.Keys.HandlingUnitId.Value] : null,
                Lot = m.Keys.LotId.HasValue ? lots[m.Keys.LotId.Value] : null,
                DocumentId = m.Keys.DocumentId,
                Quantity = m.Quantity,
                UOM = uoms[m.Keys.UOMId],
                UOMFactor = (double)uoms[m.Keys.UOMId].Factor,
                BaseUOM = product.UOM,
                Date = m.Keys.Date,
                Direction = m.Keys.Direction,
                Status = m.Keys.Status,
                Location = locations[m.Keys.LocationId],
                BaseQuantity = m.Quantity * (double)uoms[m.Keys.UOMId].Factor / (double)product.UOM.Factor
            },
            m.Keys.Direction,
            m.Quantity
        })
        .ToList();

        // Walks the rows oldest first, so each row's Balance is the sum of every signed quantity
        // up to and including it. For example, +10, -3, +5 give balances 10, 7, 12. The sum uses
        // Quantity, not BaseQuantity.
        double runningBalance = 0;
        var list = new List<StockMovement>();
        foreach (var m in movements.OrderBy(m => m.Movement.Date))
        {
            runningBalance += m.Quantity;
            m.Movement.Balance = runningBalance;
            list.Add(m.Movement);
        }

        // Rows before the filter's start date are left out after the balance is built, so the first
        // row shown still carries the stock accumulated before it.
        if (filter?.StartDate is DateTime startDate)
            list = list.Skip(FindStartIndex(list, startDate)).ToList();

        // The final order is newest first, after the ascending pass that FindStartIndex depends
        // on.
        list = list.OrderByDescending(m => m.Date).ToList();

        return list;
    }

    /// <summary>
    /// Binary search for the first row whose calendar day is on or after the start day. It requires
    /// the list sorted ascending by Date. It returns Count when every row is earlier, so the Skip
    /// yields an empty list. Example with days [1,2,2,5] and start day 2: mid 1 is not earlier, so
    /// right becomes 0; mid 0 is earlier, so left becomes 1; the result is 1.
    /// </summary>
    private int FindStartIndex(List<StockMovement> list, DateTime startDate)
    {
        int left = 0;
        int right = list.Count - 1;

        while (left <= right)
        {
            var mid = (left + right) / 2;
            if (list[mid].Date.Date < startDate.Date)
            {
                left = mid + 1;
            }
            else
            {
                right = mid - 1;
            }
        }

        return left;
    }

    /// <summary>
    /// Runs five separate database aggregates for one product, each converted to base units as
    /// quantity × line unit factor / product base unit factor. For example, 2 boxes of factor 6
    /// with base factor 1 give 12. On-hand is stock in minus stock out at non-virtual stock-holding
    /// locations, counting only document line allocations and not packaging material.
    /// </summary>
    public async Task<StockBalance> GetStockBalanceAsync(Guid productId)
    {
        var stockIn = await _dbContext.DocumentLineAllocations.AsNoTracking()
            .Where(dla => dla.ProductId == productId)
            .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
            .Where(dla => dla.DestinationLocation != null && !dla.DestinationLocation.IsVirtual && dla.DestinationLocation.Type != null && dla.DestinationLocation.Type.HasStock)
            .Where(dla =>
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping =>
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                        && mapping.MovesStockIn
                    )
            )
            .SumAsync(dla => dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor);

        var stockOut = await _dbContext.DocumentLineAllocations.AsNoTracking()
            .Where(dla => dla.ProductId == productId)
            .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
            .Where(dla => dla.OriginLocation != null && !dla.OriginLocation.IsVirtual && dla.OriginLocation.Type != null && dla.OriginLocation.Type.HasStock)
            .Where(dla =>
            dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                .Any(mapping => 
                    mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                    && mapping.MovesStockOut
                )
            )
            .SumAsync(dla => dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor);

        // Both sums are already in base units, so they can be subtracted directly.
        var onHand = stockIn - stockOut;

        // Outgoing and incoming are read from document lines rather than allocations, selected by
        // the MovesOutgoing and MovesIncoming flags for the document's current status. No location
        // test applies to them.
        var outgoing = await _dbContext.DocumentLines.AsNoTracking()
            .Where(dl => dl.ProductId == productId)
            .Where(dl => dl.Document != null && dl.Document.DocumentStatus != null && dl.Document.DocumentType != null)
            .Where(dla =>
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping => 
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                        && mapping.MovesOutgoing
                    )
            )
            .SumAsync(dl => dl.Quantity * dl.UOMFactor / dl.Product.UOM.Factor);

        var incoming = await _dbContext.DocumentLines.AsNoTracking()
            .Where(dl => dl.ProductId == productId)
            .Where(dl => dl.Document != null && dl.Document.DocumentStatus != null && dl.Document.DocumentType != null)
            .Where(dla =>
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping => 
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                        && mapping.MovesIncoming
                    )
            )
            .SumAsync(dl => dl.Quantity * dl.UOMFactor / dl.Product.UOM.Factor);

        // In-transit counts lines whose document status code is "in_transit" and whose mapping for
        // that status moves stock out.
        var inTransit = await _dbContext.DocumentLines.AsNoTracking()
            .Where(dl => dl.ProductId == productId)
            .Where(dl => dl.Document != null && dl.Document.DocumentStatus != null && dl.Document.DocumentStatus.Code == "in_transit" && dl.Document.DocumentType != null)
            .Where(dla =>
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping => 
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                        && mapping.MovesStockOut
                    )
            )
            .SumAsync(dl => dl.Quantity * dl.UOMFactor / dl.Product.UOM.Factor);

        return new StockBalance
        {
            OnHand = onHand,
            Incoming = incoming,
            InTransit = inTransit,
            Outgoing = outgoing
        };
    }

    /// <summary>
    /// One database query joins signed in and out rows and sums them per product and packaging, in
    /// base units and without rounding. Only combinations with at least one movement appear, so a
    /// product with no movements is missing from the dictionary. A null packaging is a key of its
    /// own.
    /// </summary>
    public async Task<Dictionary<(Guid ProductId, Guid? ProductPackagingId), double>> GetCurrentStockForProductsAndPackagingsAsync(List<Guid> productIds)
    {
        var stockInAgg = await _dbContext.DocumentLineAllocations.AsNoTracking()
            .Where(dla => productIds.Contains(dla.ProductId.Value))
            .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
            .Where(dla => dla.DestinationLocation != null && !dla.DestinationLocation.IsVirtual && dla.DestinationLocation.Type != null && dla.DestinationLocation.Type.HasStock)
            .Where(dla =>
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping =>
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                        && mapping.MovesStockIn
                    )
            )
            .Select(dla => new { dla.ProductId, dla.ProductPackagingId, Quantity = dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor })
            .Concat(
                _dbContext.DocumentLineAllocations.AsNoTracking()
                    .Where(dla => productIds.Contains(dla.ProductId.Value))
                    .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                    .Where(dla => dla.OriginLocation != null && !dla.OriginLocation.IsVirtual && dla.OriginLocation.Type != null && dla.OriginLocation.Type.HasStock)
                    .Where(dla =>
                    dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                        .Any(mapping => 
                            mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                            && mapping.MovesStockOut
                        )
                    )
                    .Select(dla => new { dla.ProductId, dla.ProductPackagingId,  Quantity = -dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor }))
            .GroupBy(x => new { x.ProductId, x.ProductPackagingId } )
            .Select(g => new { ProductId = g.Key.ProductId, ProductPackagingId = g.Key.ProductPackagingId, TotalStock = g.Sum(x => x.Quantity) })
            .ToListAsync();
        
        // ProductId is non-null on every row because rows were selected by
        // productIds.Contains(ProductId.Value).
        return stockInAgg.ToDictionary(x => (x.ProductId.Value, x.ProductPackagingId), x => x.TotalStock);
    }

    /// <summary>
    /// Same net in-minus-out calculation, but summed across all packagings for each product and
    /// rounded to two decimals inside the query. For example, 3.456 + 1.0 gives 4.46. Products with
    /// no movements are absent from the result.
    /// </summary>
    public async Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds)
    {
        var stockInAgg = await _dbContext.DocumentLineAllocations.AsNoTracking()
            .Where(dla => productIds.Contains(dla.ProductId.Value))
            .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
            .Where(dla => dla.DestinationLocation != null && !dla.DestinationLocation.IsVirtual && dla.DestinationLocation.Type != null && dla.DestinationLocation.Type.HasStock)
            .Where(dla =>
                dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                    .Any(mapping =>
                        mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                        && mapping.MovesStockIn
                    )
            )
            .Select(dla => new { dla.ProductId, Quantity = dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor })
            .Concat(
                _dbContext.DocumentLineAllocations.AsNoTracking()
                    .Where(dla => productIds.Contains(dla.ProductId.Value))
                    .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                    .Where(dla => dla.OriginLocation != null && !dla.OriginLocation.IsVirtual && dla.OriginLocation.Type != null && dla.OriginLocation.Type.HasStock)
                    .Where(dla =>
                    dla.Document.DocumentType.DocumentTypeDocumentStatusMappings
                        .Any(mapping => 
                            mapping.DocumentStatusId == dla.Document.DocumentStatus.Id
                            && mapping.MovesStockOut
                        )
                    )
                    .Select(dla => new { dla.ProductId, Quantity = -dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor }))
            .GroupBy(x => x.ProductId)
            .Select(g => new { ProductId = g.Key, TotalStock = Math.Round(g.Sum(x => x.Quantity), 2) })
            .ToListAsync();

        return stockInAgg.ToDictionary(x => x.ProductId.Value, x => x.TotalStock);
    }

    /// <summary>
    /// The common row shape for all four movement streams, which is what lets them be concatenated.
    /// Quantity is already signed, and Direction and Status are required, so every projection must
    /// set both.
    /// </summary>
    private class MovementProjection
    {
        public Guid DocumentId { get; set; }
        public Guid ProductId { get; set; }
        public Guid? ProductPackagingId { get; set; }
        public Guid? HandlingUnitId { get; set; }
        public Guid? LotId { get; set; }
        public Guid LocationId { get; set; }
        public double Quantity { get; set; }
        public Guid UOMId { get; set; }
        public double UOMFactor { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Out for origin-side rows and In for destination-side rows; history keeps these apart
        /// through its grouping key.
        /// </summary>
        public required StockMovementDirection Direction { get; set; }
        /// <summary>
        /// Document line rows are always Available; packaging rows take their status from the
        /// movement type and the side.
        /// </summary>
        public required StockStatus Status { get; set; }
    }
}
