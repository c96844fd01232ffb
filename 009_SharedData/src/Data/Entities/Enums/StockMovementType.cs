namespace Data.Entities.Enums;

/// <summary>
/// The kind of movement of a packaging material allocation. Stored as the member name.
/// </summary>
public enum StockMovementType
{
    Virgin,
    Consumed,
    Inbound,
    Outbound,
    Packaging,
}
