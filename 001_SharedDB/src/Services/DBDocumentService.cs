/*
 * Persists documents together with their lines, line allocations and packaging material
 * allocations, and serves read queries that pass straight to the document repository.
 * SaveDocumentAsync is the main write path. It validates the document and turns attached objects
 * into foreign-key ids. Inside one transaction it then adds the production finished-product line,
 * copies names and unit factors into denormalised fields, numbers new documents, creates missing
 * lots and handling units, and writes the header before its children. Child collections are
 * synchronised by Id: rows without an Id are added, rows with one are updated, and stored rows not
 * sent are deleted. SyncAsync and SyncManyAsync store incoming documents as received, keeping
 * whichever copy has the newer UpdatedAt.
 */
using Microsoft.EntityFrameworkCore.Storage;
using Shared.Common;
using Shared.Common.Validators;
using Shared.Data;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    /// <summary>
    /// Builds on DBBaseEntityService, which receives the context, the document repository and the
    /// event store. _dbContext, _entityEventStore, FindByIdAsync, AddAsync and UpdateAsync used
    /// below come from that base.
    /// </summary>
    public class DBDocumentService : DBBaseEntityService<Document>, IDocumentService
    {
        /// <summary>
        /// Repositories used to look up referenced rows when filling denormalised fields and to
        /// write child rows; each is injected and set once in the constructor.
        /// </summary>
        private readonly ICountryRepository _countryRepository;
        private readonly ICustomerRepository _customerRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentLineRepository _documentLineRepository;
        private readonly IDocumentLineAllocationRepository _documentLineAllocationRepository;
        private readonly IDocumentStatusRepository _documentStatusRepository;
        private readonly IDocumentStatusChangeRepository _documentStatusChangeRepository;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        private readonly IDriverRepository _driverRepository;
        private readonly IEmployeeRepository _employeeRepository;
        private readonly IHandlingUnitTypeRepository _handlingUnitTypeRepository;
        private readonly IHandlingUnitRepository _handlingUnitRepository;
        private readonly ILocationRepository _locationRepository;
        private readonly ILotRepository _lotRepository;
        private readonly ILotTypeRepository _lotTypeRepository;
        private readonly IPackagingMaterialAllocationRepository _packagingMaterialAllocationRepository;
        private readonly IProductRepository _productRepository;
        private readonly ISeriesRepository _seriesRepository;
        private readonly ISupplierRepository _supplierRepository;
        private readonly IUOMRepository _uomRepository;
        private readonly IVehicleRepository _vehicleRepository;
        /// <summary>
        /// One validator instance per service, used only by AssertDocumentIsValid.
        /// </summary>
        private readonly DocumentValidator _documentValidator = new DocumentValidator();

        /// <summary>
        /// The document repository goes both to the base class and into _documentRepository, so
        /// base methods and the direct calls below work on the same repository.
        /// </summary>
        public DBDocumentService(
            AppDbContext dbContext,
            ICountryRepository countryRepository,
            ICustomerRepository customerRepository,
            IDocumentRepository documentRepository,
            IDocumentLineRepository documentLineRepository,
            IDocumentLineAllocationRepository documentLineAllocationRepository,
            IDocumentStatusRepository documentStatusRepository,
            IDocumentStatusChangeRepository documentStatusChangeRepository,
            IDocumentTypeRepository documentTypeRepository,
            IDriverRepository driverRepository,
            IEmployeeRepository employeeRepository,
            IHandlingUnitRepository handlingUnitRepository,
            IHandlingUnitTypeRepository handlingUnitTypeRepository,
            ILocationRepository locationRepository,
            ILotRepository lotRepository,
            ILotTypeRepository lotTypeRepository,
            IPackagingMaterialAllocationRepository packagingMaterialAllocationRepository,
            IProductRepository productRepository,
            ISeriesRepository seriesRepository,
            ISupplierRepository supplierRepository,
            IUOMRepository uomRepository,
            IVehicleRepository vehicleRepository,
            IEntityEventStore entityEventStore
            ) : base(dbContext, documentRepository, entityEventStore)
        {
            _countryRepository = countryRepository;
            _customerRepository = customerRepository;
            _documentRepository = documentRepository;
            _documentLineRepository = documentLineRepository;
            _documentLineAllocationRepository = documentLineAllocationRepository;
            _documentStatusRepository = documentStatusRepository;
            _documentStatusChangeRepository = documentStatusChangeRepository;
            _documentTypeRepository = documentTypeRepository;
            _employeeRepository = employeeRepository;
            _driverRepository = driverRepository;
            _handlingUnitRepository = handlingUnitRepository;
            _handlingUnitTypeRepository = handlingUnitTypeRepository;
            _locationRepository = locationRepository;
            _lotRepository = lotRepository;
            _lotTypeRepository = lotTypeRepository;
            _packagingMaterialAllocationRepository = packagingMaterialAllocationRepository;
            _productRepository = productRepository;
            _seriesRepository = seriesRepository;
            _supplierRepository = supplierRepository;
            _uomRepository = uomRepository;
            _vehicleRepository = vehicleRepository;
        }

        /// <summary>
        /// Passes the series filter, the navigation includes and the deleted flag straight to the
        /// repository.
        /// </summary>
        public async Task<List<Document>> GetAllAsync(Guid? seriesId = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _documentRepository.GetAllAsync(seriesId, includes, includeDeleted);
        }

        /// <summary>
        /// Changes only the status, calling UpdateAsync directly, so the validation, field filling,
        /// numbering and child sync of SaveDocumentAsync do not run. Both DocumentStatus and
        /// DocumentStatusId are set so the object agrees with itself before it is written.
        /// </summary>
        public async Task<Document> SetDocumentStatusAsync(Guid documentId, string documentStatusCode)
        {
            var document = await this.FindByIdAsync(documentId);
            var documentStatus = await _documentStatusRepository.FindByCodeAsync(documentStatusCode);
            document.DocumentStatus = documentStatus;
            document.DocumentStatusId = documentStatus.Id.Value;
            return await this.UpdateAsync(document);
        }

        /// <summary>
        /// Copies display data from referenced rows (type and series codes, names, addresses, unit
        /// names and factors) into the document's own columns, and turns line and allocation
        /// Product and UOM objects into ids. It runs before FillBarcode, which reads the type and
        /// series codes set here. A vehicle, location, country, employee, product or unit that
        /// cannot be found raises an exception, and SaveDocumentAsync turns that into a rollback.
        /// </summary>
        private async Task FillRedundantFields(Document document)
        {
            // An Id of null means the document has not been inserted yet; this decides below
            // whether the creator name or the updater name is filled.
            var isCreating = document.Id == null;

            // --- Fill series ---
            var series = await _seriesRepository.FindByIdAsync(document.SeriesId!.Value);

            // --- Fill DocumentType ---
            var documentType = await _documentTypeRepository.FindByIdAsync(document.DocumentTypeId.Value);
            document.DocumentTypeCode = documentType.Code;
            document.DocumentTypeDescription = documentType.Description;

            // --- Fill series ---
            document.SeriesCode = series.Code;

            // --- Fill supplier ---
            if (document.SupplierId.HasValue)
            {
                // Supplier, customer and driver names are copied only when their ids are set;
                // otherwise the stored name fields keep whatever they held.
                var supplier = await _supplierRepository.FindByIdAsync(document.SupplierId.Value);
                document.SupplierName = supplier.Name;
            }

            // --- Fill customer ---
            if (document.CustomerId.HasValue)
            {
                var customer = await _customerRepository.FindByIdAsync(document.CustomerId.Value);
                document.CustomerName = customer.Name;
            }

            // --- Fill vehicle ---
            if (document.VehicleId.HasValue)
            {
                var vehicle = await _vehicleRepository.FindByIdAsync(document.VehicleId.Value);
                if (vehicle == null)
                {
                    throw new Exception("Veiculo não encontrado (FillRedundantFields)");
                }
                document.VehicleModel = vehicle.Model;
                document.VehicleLicensePlate = vehicle.LicensePlate;
            }

            // --- Fill driver ---
            if (document.DriverId.HasValue)
            {
                var driver = await _driverRepository.FindByIdAsync(document.DriverId.Value);
                document.DriverName = driver.Name;
            }

            // --- Fill origin location ---
            if (document.OriginLocationId.HasValue)
            {
                var originLocation = await _locationRepository.FindByIdAsync(document.OriginLocationId.Value);
                if (originLocation == null)
                {
                    throw new Exception("Local origem inválido");
                }
                document.OriginLocationName = originLocation.Name;
                var loc = originLocation;
                // Climbs ParentId links to the top-most location. The name comes from the chosen
                // location, while the address, city, postal code and country come from that root.
                // Example: a bay under a warehouse under a site gives the bay's name and the
                // site's address. A missing parent stops the save with an exception.
                while (loc.ParentId != null)
                {
                    loc = await _locationRepository.FindByIdAsync(loc.ParentId.Value);
                    if (loc == null)
                    {
                        throw new Exception("Local origem inválido");
                    }
                }
                document.OriginLocationAddress = loc.Address;
                document.OriginLocationCity = loc.City;
                document.OriginLocationPostalCode = loc.PostalCode;
                // Country is optional on the root; without it, OriginLocationCountryName is not
                // assigned.
                if (loc.CountryId.HasValue)
                {
                    var country = await _countryRepository.FindByIdAsync(loc.CountryId.Value);
                    if (country == null)
                    {
                        throw new Exception("País inválido");
                    }
                    document.OriginLocationCountryName = country.Name;
                }
            }

            // --- Fill destination location ---
            if (document.DestinationLocationId.HasValue)
            {
                var destinationLocation = await _locationRepository.FindByIdAsync(document.DestinationLocationId.Value);
                if (destinationLocation == null)
                {
                    throw new Exception("Local inválido");
                }
                document.DestinationLocationName = destinationLocation.Name;
                var loc = destinationLocation;
                // Same climb as for the origin: the name comes from the chosen destination and the
                // address fields from its root.
                while (loc.ParentId != null)
                {
                    loc = await _locationRepository.FindByIdAsync(loc.ParentId.Value);
                    if (loc == null)
                    {
                        throw new Exception("Local inválido");
                    }
                }
                document.DestinationLocationAddress = loc.Address;
                document.DestinationLocationCity = loc.City;
                document.DestinationLocationPostalCode = loc.PostalCode;
                if (loc.CountryId.HasValue)
                {
                    var country = await _countryRepository.FindByIdAsync(loc.CountryId.Value);
                    if (country == null)
                    {
                        throw new Exception("País inválido");
                    }
                    document.DestinationLocationCountryName = country.Name;
                }
            }

            // --- Fill CreatedByEmployee ---
            if (isCreating)
            {
                if (document.CreatedByEmployeeId != null)
                {
                    var employee = await _employeeRepository.FindByIdAsync(document.CreatedByEmployeeId.Value);
                    if (employee == null)
                    {
                        throw new Exception("Funcionário inválido");
                    }
                    document.CreatedByEmployeeName = employee.Name;
                }
            }
            else
            {
                if (document.UpdatedByEmployeeId != null)
                {
                    var employee = await _employeeRepository.FindByIdAsync(document.UpdatedByEmployeeId.Value);
                    if (employee == null)
                    {
                        throw new Exception("Funcionário inválido");
                    }
                    document.UpdatedByEmployeeName = employee.Name;
                }
            }

            // -- Document Lines --
            foreach (var documentLine in document.DocumentLines ?? [])
            {
                // Lines of type None are left untouched, including their allocations.
                if (documentLine.DocumentLineType != DocumentLineType.None)
                {
                    // The Product object is reduced to ProductId: an id already on the line is
                    // kept over the object's id, and the object is then cleared so only the id
                    // remains. UOM is handled the same way just below.
                    if (documentLine.Product != null)
                    {
                        if (documentLine.ProductId == null)
                        {
                            documentLine.ProductId = documentLine.Product.Id;
                        }
                    }
                    documentLine.Product = null;
                    if (documentLine.UOM != null)
                    {
                        if (documentLine.UOMId == null)
                        {
                            documentLine.UOMId = documentLine.UOM.Id;
                        }
                    }
                    documentLine.UOM = null;

                    // Movement-between-handling-units lines, and the produced line of a production
                    // scan (one line for the eggs of every supply), get no product or unit refresh
                    // at line level, and may carry no product. Their allocations below are still
                    // required to have a ProductId and UOMId.
                    if (documentLine.DocumentLineType != DocumentLineType.MovementBetweenHandlingUnits &&
                        documentLine.DocumentLineType != DocumentLineType.Produced)
                    {
                        // ProductId and UOMId must be present by now, either set directly or taken
                        // from the objects above; a null id throws at .Value.
                        var product = await _productRepository.FindByIdAsync(documentLine.ProductId!.Value);
                        if (product == null)
                        {
                            throw new Exception("Produto não econtrado (FillRedundantFields)");
                        }
                        var uom = await _uomRepository.FindByIdAsync(documentLine.UOMId!.Value);
                        if (uom == null)
                        {
                            throw new Exception("Unidade não econtrada (FillRedundantFields)");
                        }
                        // Only lines outside the two excluded types get their description and
                        // product reference overwritten from the product on each save.
                        documentLine.Description = product.Name;
                        documentLine.ProductReference = product.Reference;
                        documentLine.UOMName = uom.Name;
                        documentLine.UOMAbbreviation = uom.Abbreviation;
                        documentLine.UOMFactor = uom.Factor;
                        // Base quantities are the entered quantities times the unit factor.
                        // Example: Quantity 3 in a unit with Factor 12 gives BaseQuantity 36;
                        // OrderedBaseQuantity is computed the same way from OrderedQuantity.
                        documentLine.BaseQuantity = documentLine.Quantity * uom.Factor;
                        documentLine.OrderedBaseQuantity = documentLine.OrderedQuantity * uom.Factor;
                    }

                    // Every allocation of a non-None line gets the same id reduction and unit
                    // refresh. The product is loaded only to confirm it exists; only unit fields
                    // are copied onto the allocation, not the product name or reference.
                    foreach (var documentLineAllocation in documentLine.DocumentLineAllocations ?? [])
                    {
                        if (documentLineAllocation.Product != null)
                        {
                            if (documentLineAllocation.ProductId == null)
                            {
                                documentLineAllocation.ProductId = documentLineAllocation.Product.Id;
                            }
                        }
                        documentLineAllocation.Product = null;
                        if (documentLineAllocation.UOM != null)
                        {
                            if (documentLineAllocation.UOMId == null)
                            {
                                documentLineAllocation.UOMId = documentLineAllocation.UOM.Id;
                            }
                        }
                        documentLineAllocation.UOM = null;

                        var product = await _productRepository.FindByIdAsync(documentLineAllocation.ProductId!.Value);
                        if (product == null)
                        {
                            throw new Exception("Produto não econtrado (FillRedundantFields)");
                        }
                        var uom = await _uomRepository.FindByIdAsync(documentLineAllocation.UOMId!.Value);
                        if (uom == null)
                        {
                            throw new Exception("Unidade não econtrada (FillRedundantFields)");
                        }
                        documentLineAllocation.UOMName = uom.Name;
                        documentLineAllocation.UOMAbbreviation = uom.Abbreviation;
                        documentLineAllocation.UOMFactor = uom.Factor;
                        documentLineAllocation.BaseQuantity = documentLineAllocation.Quantity * uom.Factor;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the highest stored number for the document's type and series and adds one;
        /// example: highest 41 gives 42. Called only for new documents, inside the save
        /// transaction.
        /// </summary>
        private async Task FillNumber(Document document)
        {
            document.Number = await this.GetNextNumber(document.DocumentTypeId!.Value, document.SeriesId!.Value);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Joins the type code, a dot, the series code and the number padded to six digits.
        /// Example: type "XX", series "S1" and number 42 give "XX.S1000042"; numbers above 999999
        /// keep all their digits. Needs the codes from FillRedundantFields and the number from
        /// FillNumber.
        /// </summary>
        private async Task FillBarcode(Document document)
        {
            document.Barcode = document.DocumentTypeCode + "." + document.SeriesCode + document.Number.ToString("D6");
            await Task.CompletedTask;
        }

        /// <summary>
        /// Makes sure every allocation that needs a lot points at a stored lot through LotId. Lot
        /// types and series are loaded once up front and searched in memory for each new lot.
        /// Allocations on None and Transfer lines are skipped. For products whose StockTrackingType
        /// code is not "lot", and for every allocation on a document of type "OP", any lot is
        /// removed.
        /// </summary>
        private async Task AutoGenerateLots(Document document)
        {
            var lotTypes = await _lotTypeRepository.GetAllAsync();
            var serieses = await _seriesRepository.GetAllAsync();

            foreach (var documentLine in document.DocumentLines ?? [])
            {
                if (documentLine.DocumentLineType != DocumentLineType.None &&
                    documentLine.DocumentLineType != DocumentLineType.Transfer)
                {
                    foreach (var documentLineAllocation in documentLine.DocumentLineAllocations ?? [])
                    {
                        // The product is loaded with its StockTrackingType, which the next check
                        // reads.
                        var product = await _productRepository.FindByIdAsync(
                            documentLineAllocation.ProductId!.Value,
                            ["EggProductionSystem", "StockTrackingType"]);

                        if (product.StockTrackingType.Code != "lot")
                        {
                            documentLineAllocation.Lot = null;
                            documentLineAllocation.LotId = null;
                            continue;
                        }

                        // Reads document.DocumentType, so that object must still be attached;
                        // _SaveDocumentAsync clears it only later.
                        if (document.DocumentType.Code == "OP")
                        {
                            documentLineAllocation.Lot = null;
                            documentLineAllocation.LotId = null;

                            continue;
                        }

                        // A lot-tracked allocation on any other document must bring a Lot object.
                        // One that already has an Id is an existing lot and is left for
                        // SaveDocumentLineAllocationAsync to reduce to LotId.
                        var lot = documentLineAllocation.Lot;
                        if (lot == null)
                        {
                            throw new Exception("Lot - Is null");
                        }

                        // A Lot without an Id is one the caller wants matched or created. Its
                        // objects are first reduced to ids, keeping any id already set, and then
                        // the code, type, series and product are required.
                        if (lot.Id == null)
                        {
                            // -- Remove Navigation properties --
                            if (lot.LotType != null)
                            {
                                if (lot.LotTypeId == null)
                                {
                                    lot.LotTypeId = lot.LotType.Id;
                                }
                            }
                            lot.LotType = null;

                            if (lot.Series != null)
                            {
                                if (lot.SeriesId == null)
                                {
                                    lot.SeriesId = lot.Series.Id;
                                }
                            }
                            lot.Series = null;

                            if (lot.Product != null)
                            {
                                if (lot.ProductId == null)
                                {
                                    lot.ProductId = lot.Product.Id;
                                }
                            }
                            lot.Product = null;

                            if (lot.EggProductionSystem != null)
                            {
                                if (lot.EggProductionSystemId == null)
                                {
                                    lot.EggProductionSystemId = lot.EggProductionSystem.Id;
                                }
                            }
                            lot.EggProductionSystem = null;

                            // -- Validations --

                            if (string.IsNullOrWhiteSpace(lot.Code))
                            {
                                throw new Exception("Lot - Code is empty");
                            }
                            if (lot.LotTypeId == null)
                            {
                                throw new Exception("Lot - LotType is null");
                            }
                            if (lot.SeriesId == null)
                            {
                                throw new Exception("Lot - Series is null");
                            }
                            if (lot.ProductId == null)
                            {
                                throw new Exception("Lot - Product is null");
                            }

                            // Try to find exisiting lot, in this case code is always provided
                            var existingLots = await _lotRepository.GetAllAsync(new LotFilter
                            {
                                ProductId = lot.ProductId,
                                Code = lot.Code,
                            });
                            // Exactly one stored lot with the same product and code is reused by
                            // id. No match, or more than one, falls through to creating a new lot.
                            if (existingLots.Count == 1)
                            {
                                documentLineAllocation.Lot = null;
                                documentLineAllocation.LotId = existingLots[0]!.Id!.Value;
                            }
                            else
                            {
                                // First throws if the lot's LotTypeId or SeriesId is not among the
                                // rows loaded at the start of the method.
                                var lotType = lotTypes.First(lt => lt.Id == lot.LotTypeId);
                                var series = serieses.First(s => s.Id == lot.SeriesId);

                                // The three accepted type codes all insert the lot the same way
                                // and swap the object for its new id; any other code aborts the
                                // save.
                                switch (lotType.Code)
                                {
                                    case "hatchery":
                                        // Lot for incubation
                                        lot = await _lotRepository.AddAsync(lot);
                                        documentLineAllocation.LotId = lot.Id!.Value;
                                        documentLineAllocation.Lot = null;
                                        break;

                                    case "purchased":
                                        lot = await _lotRepository.AddAsync(lot);
                                        documentLineAllocation.LotId = lot.Id!.Value;
                                        documentLineAllocation.Lot = null;
                                        break;

                                    case "production":
                                        // Lot for internal production
                                        lot = await _lotRepository.AddAsync(lot);
                                        documentLineAllocation.LotId = lot.Id!.Value;
                                        documentLineAllocation.Lot = null;
                                        break;

                                    default:
                                        throw new Exception("Lot type unknown");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates stored handling units for allocations whose DestinationHandlingUnit has no Id
        /// yet, then rewires both line allocations and packaging material allocations to the new
        /// ids. Runs after AutoGenerateLots and before _SaveDocumentAsync, so the children are
        /// written with plain ids.
        /// </summary>
        private async Task AutoGenerateHandlingUnits(Document document)
        {
            // Fetch available series and determine the document's series
            var serieses = await _seriesRepository.GetAllAsync();
            // First throws when the document's series is not found; SeriesId must be set.
            var documentSeries = serieses.First(s => s.Id == document.SeriesId);

            // Retrieve all locations and find the one matching the destination ID
            var locations = await _locationRepository.GetAllAsync();
            Location? destinationLocation = null;
            if (document.DestinationLocationId != null)
            {
                // Without a destination location the units are still created, but they keep the
                // LabelCode and Counter they arrived with.
                destinationLocation = locations.First(l => l.Id == document.DestinationLocationId);
            }
            // Combine all document line allocations into a single collection
            var allocations = document.DocumentLines
                .SelectMany(dl =>
                    dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>()
                );

            // Collect packaging material allocations and filter those with temporary handling unit IDs
            var packagingMaterialAllocations = document.PackagingMaterialAllocations ?? [];
            // These do not cause units to be created. A packaging allocation gets an id below only
            // when its DestinationHandlingUnit is the same object as one reached through a line
            // allocation.
            var packagingMaterialAllocationsWithTemporaryHandlingUnit = packagingMaterialAllocations
                .Where(pma => pma.DestinationHandlingUnit != null && pma.DestinationHandlingUnit.Id == null)
                .ToList();

            // Filter document line allocations with temporary handling unit IDs
            var documentLineAllocationsWithTemporaryHandlingUnit = allocations
                .Where(dla => dla.DestinationHandlingUnit != null && dla.DestinationHandlingUnit.Id == null)
                .ToList();

            // Extract unique handling units from the filtered allocations. Over the API each
            // allocation brings its own copy of a pallet the screen put on several lines; the
            // copies share the screen's temporary label (PAL0001), so they make one unit. A unit
            // without a label stands alone.
            var handlingUnitsToCreate = documentLineAllocationsWithTemporaryHandlingUnit
                .Select(dla => dla.DestinationHandlingUnit!)
                .GroupBy(hu => string.IsNullOrEmpty(hu.LabelCode) ? (object)hu : hu.LabelCode)
                .ToList();

            // Generate an entity for each unique handling unit needing creation
            foreach (var copies in handlingUnitsToCreate)
            {
                // The first copy in each group is the one inserted; the other copies only receive
                // its Id.
                var handlingUnitToCreate = copies.First();
                handlingUnitToCreate.Date = document.Date;
                handlingUnitToCreate.SeriesId = documentSeries.Id!.Value;
                handlingUnitToCreate.SeriesCode = documentSeries.Code;
                handlingUnitToCreate.Series = null;

                if (destinationLocation != null)
                {
                    handlingUnitToCreate.LocationCode = destinationLocation.Code;
                    // The counter is the last one stored for this series, location and date, plus
                    // one. Example: a last counter of 6 gives 7, so the label ends in 0007. The
                    // label is the series code, the location code, the date as yyMMdd and the
                    // counter in at least four digits.
                    int counter = await _handlingUnitRepository.GetLastCounterAsync(documentSeries, destinationLocation, document.Date) + 1;
                    handlingUnitToCreate.Counter = counter;
                    handlingUnitToCreate.LabelCode =
                        handlingUnitToCreate.SeriesCode +
                        handlingUnitToCreate.LocationCode +
                        handlingUnitToCreate.Date.ToString("yyMMdd") +
                        counter.ToString("D4");
                }

                var handlingUnitCreated = await _handlingUnitRepository.AddAsync(handlingUnitToCreate);
                // Giving every copy the new Id lets the loops below read the id from whichever
                // copy an allocation holds.
                foreach (var copy in copies) copy.Id = handlingUnitCreated.Id;
            }

            // Update the handling unit IDs in the allocations to the newly generated values
            foreach (var documentLineAllocation in documentLineAllocationsWithTemporaryHandlingUnit)
            {
                // Swaps the object for its id, leaving only DestinationHandlingUnitId on the
                // allocation.
                documentLineAllocation.DestinationHandlingUnitId = documentLineAllocation.DestinationHandlingUnit!.Id!.Value;
                documentLineAllocation.DestinationHandlingUnit = null;
            }

            // Update the handling unit IDs in the packaging material allocations to the new values
            foreach (var packagingMaterialAllocation in packagingMaterialAllocationsWithTemporaryHandlingUnit)
            {
                packagingMaterialAllocation.DestinationHandlingUnitId = packagingMaterialAllocation.DestinationHandlingUnit!.Id!.Value;
                packagingMaterialAllocation.DestinationHandlingUnit = null;
            }
        }

        /// <summary>
        /// Brings the stored lines of a document in line with the given list by Id. Example: stored
        /// A, B, C and incoming B plus a line without Id delete A and C, update B and add the new
        /// line. Deletes run first, then adds, then updates; an empty list deletes every stored
        /// line.
        /// </summary>
        private async Task SyncDocumentLines(Document document, List<DocumentLine> documentLines)
        {
            var documentLinesStored = await _documentLineRepository.GetByDocumentIdAsync(document.Id!.Value);

            var documentLinesToAdd = documentLines.Where(ps => ps.Id == null).ToList();
            var documentLinesToUpdate = documentLines.Where(ps => ps.Id != null).ToList();
            var itemsToDelete = documentLinesStored.ExceptBy(documentLinesToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

            foreach (var itemToDelete in itemsToDelete)
            {
                await _documentLineRepository.DeleteAsync(itemToDelete);
            }

            foreach (var itemToAdd in documentLinesToAdd)
            {
                // Each line is pointed at the saved document, which a new document only has an Id
                // for after the header write.
                itemToAdd.DocumentId = document.Id;
                await this.SaveDocumentLineAsync(itemToAdd);
            }

            foreach (var itemToUpdate in documentLinesToUpdate)
            {
                itemToUpdate.DocumentId = document.Id;
                await this.SaveDocumentLineAsync(itemToUpdate);
            }
        }

        /// <summary>
        /// Reduces attached objects to ids, detaches the allocations, writes the line alone and
        /// then syncs the allocations against its stored id. Here a Product, ProductPackaging or
        /// UOM object overrides any id already on the line, unlike FillRedundantFields, which keeps
        /// an existing id.
        /// </summary>
        private async Task<DocumentLine> SaveDocumentLineAsync(DocumentLine documentLine)
        {
            if (documentLine.Product != null)
            {
                documentLine.ProductId = documentLine.Product.Id;
                documentLine.Product = null;
            }
            if (documentLine.ProductPackaging != null)
            {
                documentLine.ProductPackagingId = documentLine.ProductPackaging.Id;
                documentLine.ProductPackaging = null;
            }
            if (documentLine.UOM != null)
            {
                documentLine.UOMId = documentLine.UOM.Id;
                documentLine.UOM = null;
            }
            if (documentLine.OriginDocumentLine != null)
            {
                documentLine.OriginDocumentLineId = documentLine.OriginDocumentLine.Id;
            }
            // OriginDocumentLine and Document are cleared even when already null, so only their
            // ids travel with the line.
            documentLine.OriginDocumentLine = null;
            if (documentLine.Document != null)
            {
                if (documentLine.DocumentId == null)
                {
                    documentLine.DocumentId = documentLine.Document.Id;
                }
            }
            documentLine.Document = null;

            // Allocations are taken off the line before it is written and passed on afterwards,
            // when the line has an Id they can reference.
            var documentLineAllocations = documentLine.DocumentLineAllocations ?? [];
            documentLine.DocumentLineAllocations = null;

            if (documentLine.Id == null)
            {
                documentLine = await _documentLineRepository.AddAsync(documentLine);
            }
            else
            {
                documentLine = await _documentLineRepository.AddOrUpdateAsync(documentLine);
            }
            // Uses the line returned by the repository, so the allocations of a new line see the
            // Id assigned on insert.
            await SyncDocumentLineAllocations(documentLine, documentLineAllocations);
            return documentLine;
        }

        /// <summary>
        /// Same add, update and delete-by-Id scheme as SyncDocumentLines, applied to the document's
        /// packaging material allocations; an empty list deletes all stored ones.
        /// </summary>
        private async Task SyncPackagingMaterialAllocations(Document document, List<PackagingMaterialAllocation> packagingMaterialAllocations)
        {
            var packagingMaterialAllocationsStored = await _packagingMaterialAllocationRepository.GetByDocumentIdAsync(document.Id!.Value);

            var itemsToAdd = packagingMaterialAllocations.Where(b => b.Id == null).ToList();
            var itemsToUpdate = packagingMaterialAllocations.Where(b => b.Id != null).ToList();
            var itemsToDelete = packagingMaterialAllocationsStored.ExceptBy(itemsToUpdate.Select(b => b.Id), cb => cb.Id).ToList();

            foreach (var itemToDelete in itemsToDelete)
            {
                await _packagingMaterialAllocationRepository.DeleteAsync(itemToDelete);
            }

            foreach (var itemToAdd in itemsToAdd)
            {
                itemToAdd.DocumentId = document.Id!.Value;
                await this.SavePackagingMaterialAllocationAsync(itemToAdd);
            }

            foreach (var itemToUpdate in itemsToUpdate)
            {
                itemToUpdate.DocumentId = document.Id!.Value;
                await this.SavePackagingMaterialAllocationAsync(itemToUpdate);
            }
        }

        /// <summary>
        /// Reduces every attached object to its id, with an object's id replacing any id already
        /// set. It then refreshes the unit name, abbreviation and factor and sets BaseQuantity to
        /// Quantity times Factor before adding or updating the row. UOMId must be set or given
        /// through UOM, or .Value throws.
        /// </summary>
        private async Task<PackagingMaterialAllocation> SavePackagingMaterialAllocationAsync(PackagingMaterialAllocation packagingMaterialAllocation)
        {
            packagingMaterialAllocation.Document = null;
            if (packagingMaterialAllocation.OriginLocation != null)
            {
                packagingMaterialAllocation.OriginLocationId = packagingMaterialAllocation.OriginLocation.Id;
                packagingMaterialAllocation.OriginLocation = null;
            }
            if (packagingMaterialAllocation.DestinationLocation != null)
            {
                packagingMaterialAllocation.DestinationLocationId = packagingMaterialAllocation.DestinationLocation.Id;
                packagingMaterialAllocation.DestinationLocation = null;
            }
            if (packagingMaterialAllocation.DestinationHandlingUnit != null)
            {
                packagingMaterialAllocation.DestinationHandlingUnitId = packagingMaterialAllocation.DestinationHandlingUnit.Id;
                packagingMaterialAllocation.DestinationHandlingUnit = null;
            }
            if (packagingMaterialAllocation.Lot != null)
            {
                packagingMaterialAllocation.LotId = packagingMaterialAllocation.Lot.Id;
                packagingMaterialAllocation.Lot = null;
            }
            if (packagingMaterialAllocation.OriginHandlingUnit != null)
            {
                packagingMaterialAllocation.OriginHandlingUnitId = packagingMaterialAllocation.OriginHandlingUnit.Id;
                packagingMaterialAllocation.OriginHandlingUnit = null;
            }
            if (packagingMaterialAllocation.DestinationHandlingUnit != null)
            {
                packagingMaterialAllocation.DestinationHandlingUnitId = packagingMaterialAllocation.DestinationHandlingUnit.Id;
                packagingMaterialAllocation.DestinationHandlingUnit = null;
            }
            if (packagingMaterialAllocation.UOM != null)
            {
                packagingMaterialAllocation.UOMId = packagingMaterialAllocation.UOM.Id;
                packagingMaterialAllocation.UOM = null;
            }
            if (packagingMaterialAllocation.Product != null)
            {
                packagingMaterialAllocation.ProductId = packagingMaterialAllocation.Product.Id;
                packagingMaterialAllocation.Product = null;
            }

            // - Try to fill redundant fields --
            var uom = await _uomRepository.FindByIdAsync(packagingMaterialAllocation.UOMId!.Value);
            if (uom == null)
            {
                throw new Exception("Unidade não encontrada (SavePackagingMaterialAllocationAsync)");
            }
            packagingMaterialAllocation.UOMName = uom.Name;
            packagingMaterialAllocation.UOMAbbreviation = uom.Abbreviation;
            packagingMaterialAllocation.UOMFactor = uom.Factor;
            packagingMaterialAllocation.BaseQuantity = packagingMaterialAllocation.Quantity * uom.Factor;

            if (packagingMaterialAllocation.Id == null)
            {
                packagingMaterialAllocation = await _packagingMaterialAllocationRepository.AddAsync(packagingMaterialAllocation);
            }
            else
            {
                packagingMaterialAllocation = await _packagingMaterialAllocationRepository.AddOrUpdateAsync(packagingMaterialAllocation);
            }
            return packagingMaterialAllocation;
        }

        /// <summary>
        /// Syncs one line's allocations by Id, like SyncDocumentLines. Each allocation takes its
        /// DocumentLineId and DocumentId from the saved line and its ProductPackagingId from the
        /// line. A ProductPackaging object on the allocation replaces that value later, in
        /// SaveDocumentLineAllocationAsync.
        /// </summary>
        private async Task SyncDocumentLineAllocations(DocumentLine documentLine, List<DocumentLineAllocation> documentLineAllocations)
        {
            var documentLineAllocationsStored = await _documentLineAllocationRepository.GetByDocumentLineIdAsync(documentLine.Id!.Value);

            var itemsToAdd = documentLineAllocations.Where(b => b.Id == null).ToList();
            var itemsToUpdate = documentLineAllocations.Where(b => b.Id != null).ToList();
            var itemsToDelete = documentLineAllocationsStored.ExceptBy(itemsToUpdate.Select(b => b.Id), cb => cb.Id).ToList();

            foreach (var itemToDelete in itemsToDelete)
            {
                await _documentLineAllocationRepository.DeleteAsync(itemToDelete);
            }

            foreach (var itemToAdd in itemsToAdd)
            {
                itemToAdd.ProductPackagingId = documentLine.ProductPackagingId;
                itemToAdd.DocumentLineId = documentLine.Id!.Value;
                itemToAdd.DocumentId = documentLine.DocumentId!.Value;
                await this.SaveDocumentLineAllocationAsync(itemToAdd);
            }

            foreach (var itemToUpdate in itemsToUpdate)
            {
                itemToUpdate.ProductPackagingId = documentLine.ProductPackagingId;
                itemToUpdate.DocumentLineId = documentLine.Id!.Value;
                itemToUpdate.DocumentId = documentLine.DocumentId!.Value;
                await this.SaveDocumentLineAllocationAsync(itemToUpdate);
            }
        }

        /// <summary>
        /// Clears the Document and DocumentLine objects and reduces the other attached objects to
        /// ids, with an object's id overriding any id already set. It then adds or updates the row.
        /// Unit fields and BaseQuantity are not computed here; on the save path FillRedundantFields
        /// has set them earlier.
        /// </summary>
        private async Task<DocumentLineAllocation> SaveDocumentLineAllocationAsync(DocumentLineAllocation documentLineAllocation)
        {
            documentLineAllocation.Document = null;
            documentLineAllocation.DocumentLine = null;
            if (documentLineAllocation.OriginLocation != null)
            {
                documentLineAllocation.OriginLocationId = documentLineAllocation.OriginLocation.Id;
                documentLineAllocation.OriginLocation = null;
            }
            if (documentLineAllocation.DestinationLocation != null)
            {
                documentLineAllocation.DestinationLocationId = documentLineAllocation.DestinationLocation.Id;
                documentLineAllocation.DestinationLocation = null;
            }
            if (documentLineAllocation.DestinationHandlingUnit != null)
            {
                documentLineAllocation.DestinationHandlingUnitId = documentLineAllocation.DestinationHandlingUnit.Id;
                documentLineAllocation.DestinationHandlingUnit = null;
            }
            if (documentLineAllocation.Lot != null)
            {
                documentLineAllocation.LotId = documentLineAllocation.Lot.Id;
                documentLineAllocation.Lot = null;
            }
            if (documentLineAllocation.OriginHandlingUnit != null)
            {
                documentLineAllocation.OriginHandlingUnitId = documentLineAllocation.OriginHandlingUnit.Id;
                documentLineAllocation.OriginHandlingUnit = null;
            }
            if (documentLineAllocation.DestinationHandlingUnit != null)
            {
                documentLineAllocation.DestinationHandlingUnitId = documentLineAllocation.DestinationHandlingUnit.Id;
                documentLineAllocation.DestinationHandlingUnit = null;
            }
            if (documentLineAllocation.UOM != null)
            {
                documentLineAllocation.UOMId = documentLineAllocation.UOM.Id;
                documentLineAllocation.UOM = null;
            }
            if (documentLineAllocation.Product != null)
            {
                documentLineAllocation.ProductId = documentLineAllocation.Product.Id;
                documentLineAllocation.Product = null;
            }
            if (documentLineAllocation.ProductPackaging != null)
            {
                documentLineAllocation.ProductPackagingId = documentLineAllocation.ProductPackaging.Id;
                documentLineAllocation.ProductPackaging = null;
            }
            if (documentLineAllocation.Id == null)
            {
                documentLineAllocation = await _documentLineAllocationRepository.AddAsync(documentLineAllocation);
            }
            else
            {
                documentLineAllocation = await _documentLineAllocationRepository.AddOrUpdateAsync(documentLineAllocation);
            }
            return documentLineAllocation;
        }

        /// <summary>
        /// Runs the DocumentValidator rules first. For a new document it also refuses a date
        /// earlier than the last stored document of the same type and series; an equal date passes,
        /// and the first document of its type and series skips the check. Reads the DocumentType
        /// and Series objects, so a new document must carry them and not only their ids.
        /// </summary>
        private async Task AssertDocumentIsValid(Document document)
        {
            // --- Ensure the document is valid ---
            var validationResult = _documentValidator.Validate(document);
            if (!validationResult.IsValid)
            {
                throw new Exception($"Documento inválido: {validationResult.Reason}");
            }

            // --- Date must be greater or equal than the last document for its type and series ---
            if (document.Id == null)
            {
                var lastDocumentForTypeAndSeries = await _documentRepository.GetLastAsync(document.DocumentType.Id!.Value, document.Series.Id!.Value);
                if (lastDocumentForTypeAndSeries == null)
                {
                    return;
                }
                if (lastDocumentForTypeAndSeries.Date > document.Date)
                {
                    throw new Exception("Data do documento não pode ser anterior ao último documento do mesmo tipo e série.");
                }
            }
        }

        /// <summary>
        /// Writes the document header and then its children. Every attached object is cleared and
        /// the line and packaging collections are held aside, so AddAsync or UpdateAsync receives
        /// the header alone. The children are synced afterwards, once the document has an Id.
        /// </summary>
        private async Task<Document> _SaveDocumentAsync(Document document)
        {
            // --- Remove Navigation properties ---
            document.BOM = null;
            document.DocumentType = null;
            document.DocumentStatus = null;
            document.Series = null;
            document.Supplier = null;
            document.Customer = null;
            document.OriginLocation = null;
            document.DestinationLocation = null;
            document.Driver = null;
            document.Product = null;
            document.ProductPackaging = null;
            document.Vehicle = null;
            // ToList takes a separate list of the children before the collection property is
            // cleared.
            var documentLines = document.DocumentLines?.ToList() ?? new List<DocumentLine>();
            document.DocumentLines = null;
            var packagingMaterialAllocations = document.PackagingMaterialAllocations?.ToList() ?? new List<PackagingMaterialAllocation>();
            document.PackagingMaterialAllocations = null;

            // -- Save document --
            Guid? oldDocumentStatusId = null;
            if (document.Id == null)
            {
                document = await this.AddAsync(document);
            }
            else
            {
                // The stored row is read only for its previous status id, which decides whether a
                // status change is recorded.
                var oldDocument = await this.FindByIdAsync(document.Id.Value);
                if (oldDocument == null)
                {
                    throw new InvalidOperationException("Document not found.");
                }
                oldDocumentStatusId = oldDocument.DocumentStatusId;
                document = await this.UpdateAsync(document);
            }

            // Check if document status has been changed
            if (oldDocumentStatusId == null || oldDocumentStatusId != document.DocumentStatusId)
            {
                var documentStatusChange = new DocumentStatusChange
                {
                    DocumentId = document.Id,
                    OldDocumentStatusId = oldDocumentStatusId,
                    NewDocumentStatusId = document.DocumentStatusId,
                    ChangedAt = document.UpdatedAt,
                    ChangedByUserId = document.UpdatedByUserId,
                };
                await _documentStatusChangeRepository.AddAsync(documentStatusChange);
            }

            // -- Sync DocumentLines  --
            await this.SyncDocumentLines(document, documentLines);

            // -- Sync PackagingMaterialAllocations --
            await this.SyncPackagingMaterialAllocations(document, packagingMaterialAllocations);

            return document;
        }

        /// <summary>
        /// For documents of type "OP" only, makes sure there is a ProductionProduct line whose
        /// first allocation carries QuantityProduced. A missing line is built from the document's
        /// product, packaging, base unit and planned and produced quantities. A missing allocation
        /// moves the product from the location with Location.ProductionId to the document's
        /// destination. An existing line keeps its own quantities; only the allocation's Quantity
        /// is refreshed on each save.
        /// </summary>
        private async Task UpdateFinishedProductLine(Document document)
        {
            if (document.DocumentType.Code != "OP")
            {
                return;
            }

            document.DocumentLines ??= new List<DocumentLine>();
            var baseUnitUom = await _uomRepository.FindByIdAsync(UOM.BaseUnitId);
            var finishedProductLine = document.DocumentLines
                .FirstOrDefault(dl => dl.DocumentLineType == DocumentLineType.ProductionProduct);
            if (finishedProductLine == null)
            {
                // The new objects hold navigation objects rather than ids; FillRedundantFields and
                // the save methods later reduce them to ids.
                finishedProductLine = new DocumentLine
                {
                    DocumentLineType = DocumentLineType.ProductionProduct,
                    Product = document.Product,
                    ProductPackaging = document.ProductPackaging,
                    UOM = baseUnitUom,
                    OrderedQuantity = document.QuantityPlanned,
                    Quantity = document.QuantityProduced,
                };
                document.DocumentLines.Add(finishedProductLine);
            }

            finishedProductLine.DocumentLineAllocations ??= new List<DocumentLineAllocation>();
            var finishedProductLineAllocation = finishedProductLine.DocumentLineAllocations.FirstOrDefault();
            if (finishedProductLineAllocation == null)
            {
                var prodLocation = await _locationRepository.FindByIdAsync(Location.ProductionId);
                finishedProductLineAllocation = new DocumentLineAllocation
                {
                    Product = document.Product,
                    UOM = baseUnitUom,
                    Quantity = document.QuantityProduced,
                    OriginLocation = prodLocation,
                    DestinationLocation = document.DestinationLocation,
                };
                finishedProductLine.DocumentLineAllocations.Add(finishedProductLineAllocation);
            }
            finishedProductLineAllocation.Quantity = document.QuantityProduced;
        }

        /// <summary>
        /// The write path for documents. Validation and id copying run before the transaction; the
        /// OP line, field filling, numbering, lots, handling units and the write run inside it. The
        /// created or updated event is raised only after those steps succeed and, when this call
        /// owns the transaction, after commit.
        /// </summary>
        public async Task<Document> SaveDocumentAsync(Document document)
        {
            // -- Assert Document is valid --
            await AssertDocumentIsValid(document);

            // --- Checks ---
            document.DocumentLines ??= new List<DocumentLine>();
            // Each attached object fills its id so the later steps, which read ids, see it. For
            // most references an id already set is kept, while BOM, Product and ProductPackaging
            // always take the object's id.
            if (document.BOM != null)
            {
                document.BOMId = document.BOM.Id;
            }
            if (document.DocumentTypeId == null && document.DocumentType != null)
            {
                document.DocumentTypeId = document.DocumentType.Id;
            }
            if (document.DocumentStatusId == null && document.DocumentStatus != null)
            {
                document.DocumentStatusId = document.DocumentStatus.Id;
            }
            if (document.SeriesId == null && document.Series != null)
            {
                document.SeriesId = document.Series.Id;
            }
            if (document.SupplierId == null && document.Supplier != null)
            {
                document.SupplierId = document.Supplier.Id;
            }
            if (document.CustomerId == null && document.Customer != null)
            {
                document.CustomerId = document.Customer.Id;
            }
            if (document.OriginLocationId == null && document.OriginLocation != null)
            {
                document.OriginLocationId = document.OriginLocation.Id;
            }
            if (document.DestinationLocationId == null && document.DestinationLocation != null)
            {
                document.DestinationLocationId = document.DestinationLocation.Id;
            }
            if (document.DriverId == null && document.Driver != null)
            {
                document.DriverId = document.Driver.Id;
            }
            if (document.Product != null)
            {
                document.ProductId = document.Product.Id;
            }
            if (document.ProductPackaging != null)
            {
                document.ProductPackagingId = document.ProductPackaging.Id;
            }
            if (document.VehicleId == null && document.Vehicle != null)
            {
                document.VehicleId = document.Vehicle.Id;
            }

            // A transaction is begun only when none is active. Inside a caller's transaction this
            // call neither commits nor rolls back and leaves that to the owner. A using block over
            // a null transaction disposes nothing.
            IDbContextTransaction? transaction = null;
            if (_dbContext.Database.CurrentTransaction == null)
            {
                transaction = await _dbContext.Database.BeginTransactionAsync();
            }
            using (transaction)
            {
                try
                {
                    // Fake movimentos com lotes nos documentos tipo OP
                    // Faz update da linha ProductionProduct.
                    await UpdateFinishedProductLine(document);

                    // -- Fill redundant fields --
                    await FillRedundantFields(document);

                    // Numbering runs only on insert and must follow FillRedundantFields, since the
                    // barcode uses the type and series codes filled there.
                    if (document.Id == null)
                    {
                        await FillNumber(document);
                        await FillBarcode(document);
                    }

                    // -- Fill lots, with minimal information --
                    await AutoGenerateLots(document);

                    // -- Fill destination handling units, with minimal information --
                    await AutoGenerateHandlingUnits(document);

                    // Captured before the write, which gives a new document its Id, to choose
                    // between the created and updated events.
                    var isCreating = document.Id == null;

                    document = await this._SaveDocumentAsync(document);

                    if (transaction != null)
                    {
                        await transaction.CommitAsync();
                    }

                    if (isCreating)
                    {
                        await _entityEventStore.Raise(new EntityCreatedEvent<Document>(document));
                    }
                    else
                    {
                        await _entityEventStore.Raise(new EntityUpdatedEvent<Document>(document));
                    }

                    return document;
                }
                catch
                {
                    // Any failure rolls back an owned transaction, undoing lots, handling units
                    // and rows added so far, and the exception is rethrown.
                    if (transaction != null)
                    {
                        await transaction.RollbackAsync();
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns each document this document's lines were copied from, once and in line order,
        /// followed by the document itself. The document must exist, and the same includes apply to
        /// it and to the related documents. Each origin line and its document are fetched one query
        /// at a time; lines without OriginDocumentLineId add nothing.
        /// </summary>
        public async Task<List<Document>> GetDocumentWithRelatedList(Guid id, string[]? includes = null)
        {
            var document = await _documentRepository.FindByIdAsync(id, includes);
            var documents = new List<Document>();
            foreach (var documentLine in document!.DocumentLines)
            {
                if (documentLine.OriginDocumentLineId != null)
                {
                    var originDocumentLine = await _documentLineRepository.FindByIdAsync(documentLine.OriginDocumentLineId.Value);
                    var relatedDoc = await _documentRepository.FindByIdAsync(originDocumentLine!.DocumentId!.Value, includes);
                    // Several lines copied from the same source document add it only once.
                    if (!documents.Any(d => d.Id == relatedDoc!.Id))
                    {
                        documents.Add(relatedDoc!);
                    }
                }
            }
            documents.Add(document);
            return documents;
        }

        /// <summary>
        /// Highest stored number for the type and series plus one; SaveDocumentAsync calls it
        /// inside its transaction.
        /// </summary>
        public async Task<int> GetNextNumber(Guid typeId, Guid seriesId)
        {
            var max = await _documentRepository.GetMaxNumberAsync(typeId, seriesId);
            return max + 1;
        }

        /// <summary>
        /// Clamps the requested page. Total pages is the item count divided by the page size,
        /// rounded up, with a minimum of 1. A pageNumber of -1 means the last page, larger numbers
        /// drop to the last page, and numbers below 1 become 1. Example: 45 items at page size 10
        /// give 5 pages, so page -1 or page 9 both return page 5.
        /// </summary>
        public async Task<PaginatedResult<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null)
        {
            var totalItemCount = await _documentRepository.GetCountOfTypeAndSeriesAsync(documentTypeId, seriesId, search);
            var totalPages = (int)Math.Ceiling(totalItemCount / (double)pageSize);
            if (totalPages <= 0)
            {
                totalPages = 1;
            }
            if (pageNumber == -1)
            {
                pageNumber = totalPages;
            }
            pageNumber = Math.Min(pageNumber, totalPages);
            if (pageNumber < 1)
            {
                pageNumber = 1;
            }
            List<Document> items = [];
            // A failing page query is written to the console, and the result comes back with no
            // items but with the computed counts.
            try
            {
                items = await _documentRepository.GetPaginatedOfTypeAndSeriesAsync(documentTypeId, seriesId, pageNumber, pageSize, search, includeProperties);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            var paginatedResult = new PaginatedResult<Document>
            {
                Items = items,
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount,
            };

            return paginatedResult;
        }

        /// <summary>
        /// The methods from here to SyncAsync hand their arguments straight to the document
        /// repository, where the filtering, ordering and includes are applied.
        /// </summary>
        public async Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId)
        {
            return await _documentRepository.GetLastDateAsync(documentTypeId, seriesId);
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = default, bool includeDeleted = false)
        {
            return await _documentRepository.GetLastUpdatedAtAsync(seriesId, destinationLocationId, includeDeleted);
        }

        public async Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, Guid? destinationLocationId = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _documentRepository.GetUpdatedSinceAsync(dateTime, seriesId, destinationLocationId, includes, includeDeleted);
        }

        public async Task<Document?> FindByBarcodeAsync(string barcode, string[]? includes = null)
        {
            return await _documentRepository.FindByBarcodeAsync(barcode, includes);
        }

        public async Task<Document?> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null)
        {
            return await _documentRepository.FindByRelatedDocumentIdAsync(id, includes);
        }

        public async Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null)
        {
            return await _documentRepository.GetAllOfType(documentTypeId, includes);
        }

        public async Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null)
        {
            return await _documentRepository.GetAllOfTypeAndDate(documentTypeId, date, includes);
        }

        public async Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null)
        {
            return await _documentRepository.GetAllOfTypeDateAndDestinationLocation(documentTypeId, date, locationId, includes);
        }

        public async Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null)
        {
            return await _documentRepository.GetAllOfTypeSeriesAndSupplier(documentTypeId, seriesId, supplierId, includes);
        }

        public async Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null)
        {
            return await _documentRepository.GetAllOfTypeSeriesAndCustomer(documentTypeId, seriesId, customerId, includes);
        }

        public async Task<Document?> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            return await _documentRepository.GetFirstAsync(documentTypeId, seriesId, orderCriteria, includes);
        }

        public async Task<Document?> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            return await _documentRepository.GetLastAsync(documentTypeId, seriesId, orderCriteria, includes);
        }

        public async Task<Document?> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            return await _documentRepository.GetNextAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
        }

        public async Task<Document?> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
        {
            return await _documentRepository.GetPreviousAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
        }

        /// <summary>
        /// Stores a document as received, without the validation, field filling, numbering or lot
        /// and handling-unit creation of SaveDocumentAsync. The document must have an Id and a line
        /// collection. A stored copy with the same or a newer UpdatedAt wins, and its children are
        /// left untouched. Otherwise the header is updated or inserted with that Id and the
        /// children are synced by Id.
        /// </summary>
        public async Task<Document> SyncAsync(Document document)
        {
            if (document.DocumentLines == null)
            {
                throw new Exception("Documento sem linhas");
            }
            // Children are held aside and cleared from the header so the repository writes the
            // header alone.
            var documentLines = document.DocumentLines.ToList();
            document.DocumentLines = null;

            var packagingMaterialAllocations = document.PackagingMaterialAllocations ?? new List<PackagingMaterialAllocation>();
            document.PackagingMaterialAllocations = null;

            var includes = new string[]{
                    nameof(Document.DocumentLines),
                    $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}",
                    nameof(Document.PackagingMaterialAllocations),
                };
            // The stored copy is loaded with its children, but only its UpdatedAt is compared
            // here.
            var documentStored = await this.FindByIdAsync(document.Id!.Value, includes);

            // Document already sync
            if (documentStored != null)
            {
                // Example: an incoming UpdatedAt equal to the stored one returns the incoming
                // document unchanged and writes nothing.
                if (document.UpdatedAt <= documentStored.UpdatedAt)
                {
                    return document;
                }
                // Goes to the repository directly, not to the base UpdateAsync used by the save
                // path, and raises no event.
                document = await _documentRepository.UpdateAsync(document);
            }
            else
            {
                document = await _documentRepository.AddAsync(document);
            }

            await this.SyncDocumentLines(document, documentLines);
            await this.SyncPackagingMaterialAllocations(document, packagingMaterialAllocations);

            return document;
        }

        /// <summary>
        /// Syncs documents one after another in a single transaction. When this call owns the
        /// transaction, a failure on any document rolls back all of them; inside an outer
        /// transaction, commit and rollback are left to its owner. Results keep the input order,
        /// and skipped documents appear as received.
        /// </summary>
        public override async Task<List<Document>> SyncManyAsync(List<Document> documents)
        {
            IDbContextTransaction? transaction = null;
            if (_dbContext.Database.CurrentTransaction == null)
            {
                transaction = await _dbContext.Database.BeginTransactionAsync();
            }
            using (transaction)
            {
                try
                {
                    var result = new List<Document>();
                    foreach (var document in documents)
                    {
                        var syncedDocument = await this.SyncAsync(document);
                        result.Add(syncedDocument);
                    }
                    if (transaction != null)
                    {
                        await transaction.CommitAsync();
                    }
                    return result;
                }
                catch
                {
                    if (transaction != null)
                    {
                        await transaction.RollbackAsync();
                    }
                    throw;
                }
            }
        }
    }
}
