namespace Shared.Data.Enums;

/// <summary>
/// Where the eggs of a supply come from: the company's own laying houses (a location) or a
/// supplier. Stored as the lower-case member name.
/// </summary>
public enum EggSourceTypeCode
{
    Internal,
    External,

    // Other names the parts use for the same two sources.
    Pavillion = Internal,
    ProductionLocation = Internal,
    Produced = Internal,
    Supplier = External,
    Purchased = External,
}
