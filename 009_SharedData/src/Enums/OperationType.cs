namespace Shared.Data.Enums;

/// <summary>
/// Represents the type of operation.
/// Incoming: Products are received into the warehouse from a supplier.
/// Outgoing: Products are shipped out of the warehouse to a customer.
/// Internal: Products are moved within the warehouse (between different locations).
/// External: Products are moved between different warehouses.
/// Hatchery: Products are moved to or from a hatchery (but not directly the product itself).
/// Adjustment: Stock levels are adjusted due to discrepancies or corrections.
/// Production: Products are manufactured or assembled within the warehouse.
/// </summary>
public enum OperationType
{
    /// <summary>
    /// Values are implicit, Incoming = 0 through Production = 6, so inserting or reordering members
    /// renumbers later ones. Incoming is also the default for an unset field.
    /// </summary>
    Incoming,
    Outgoing,
    Internal,
    External,
    Hatchery,
    Adjustment,
    Production
}
