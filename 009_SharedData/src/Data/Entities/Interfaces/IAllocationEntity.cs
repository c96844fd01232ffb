using Shared.Data.Entities;

namespace Data.Entities.Interfaces;

/// <summary>
/// What the stock queries read off an allocation, whether of a document line or of packaging
/// material: the document, the product, both sides of the move and the lot.
/// </summary>
public interface IAllocationEntity
{
    Guid? DocumentId { get; }
    Document Document { get; }
    Guid? ProductId { get; }
    Product Product { get; }
    Guid? OriginLocationId { get; }
    Location OriginLocation { get; }
    Guid? DestinationLocationId { get; }
    Location DestinationLocation { get; }
    Guid? OriginHandlingUnitId { get; }
    Guid? DestinationHandlingUnitId { get; }
    Lot Lot { get; }
}
