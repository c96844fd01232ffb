/*
 * Builds an unsaved MS document in the finished status, with one line and one allocation that move
 * a stock level to a destination location. On each call it fetches every document type and status
 * and picks the ones it needs by code. Product, packaging, unit, lot and handling unit come from
 * the stock level.
 */
using Shared.Data.Entities;
using Shared.Data.Models;
using Shared.Interfaces;

namespace Shared.Client.Services;

/// <summary>
/// Builds the "MS" internal stock movement that moves one stock level (product, lot and handling
/// unit) from its location to another, finished at once, as the internal movement screen does.
/// The caller saves it.
/// </summary>
public class StockMovementHelperService(IDocumentTypeService documentTypeService, IDocumentStatusService documentStatusService)
{
    private readonly IDocumentTypeService _documentTypeService = documentTypeService;
    private readonly IDocumentStatusService _documentStatusService = documentStatusService;

    /// <summary>
    /// Without a quantity the whole stock level moves.
    /// </summary>
    public async Task<Document> CreateMSDocumentAsync(Series series, StockLevel stockLevel, Location destinationLocation, double? quantity = null)
    {
        var documentTypes = await _documentTypeService.GetAllAsync();
        // Each First throws InvalidOperationException when no entry has the exact, case-sensitive
        // code, so a missing MS type or finished status fails before anything is built.
        var msDocumentType = documentTypes.First(d => d.Code == "MS");
        var documentStatuses = await _documentStatusService.GetAllAsync();
        var finishedDocumentStatus = documentStatuses.First(ds => ds.Code == "finished");

        // With quantity 4 on a stock level of 10, 4 moves, and with null all 10 move. The value is
        // not checked against the level.
        double movedQuantity = quantity ?? stockLevel.Quantity;

        // The origin and destination handling units are the same, so the unit moves whole.
        // Packaging, lot and handling unit stay null when the stock level has none.
        var allocation = new DocumentLineAllocation
        {
            OriginLocationId = stockLevel.Location.Id,
            DestinationLocationId = destinationLocation.Id,
            ProductId = stockLevel.Product.Id,
            ProductPackagingId = stockLevel.ProductPackaging?.Id,
            Quantity = movedQuantity,
            UOMId = stockLevel.UOM.Id,
            Lot = stockLevel.Lot,
            LotId = stockLevel.Lot?.Id,
            OriginHandlingUnitId = stockLevel.HandlingUnit?.Id,
            DestinationHandlingUnitId = stockLevel.HandlingUnit?.Id,
        };

        var line = new DocumentLine
        {
            LineNumber = 1,
            ProductId = stockLevel.Product.Id,
            ProductPackagingId = stockLevel.ProductPackaging?.Id,
            UOMId = stockLevel.UOM.Id,
            Quantity = movedQuantity,
            DocumentLineAllocations = [allocation]
        };

        // Date and DispatchDate use local time. Series and DocumentType are set both as objects
        // and as ids, while the status is set by id only.
        return new Document
        {
            Series = series,
            SeriesId = series.Id,
            DocumentType = msDocumentType,
            DocumentTypeId = msDocumentType.Id,
            DocumentStatusId = finishedDocumentStatus.Id,
            Date = DateTime.Now,
            DispatchDate = DateTime.Now,
            OriginLocationId = stockLevel.Location.Id,
            DestinationLocationId = destinationLocation.Id,
            DocumentLines = [line]
        };
    }
}
