namespace Shared.Data.Enums;

/// <summary>
/// The code of an operation type (see Shared.Data.ValueObjects.OperationType). Stored as the
/// lower-case member name.
/// </summary>
public enum OperationTypeCode
{
    Incoming,
    Outgoing,
    Internal,
    External,
    Hatchery,
    Adjustment,
    Production,
    ProductionIn,
    ProductionOut,

    // The short codes DocumentTypeSeed writes, one per operation type above.
    CO = Incoming,
    OC = Outgoing,
    MI = Internal,
    TRF = External,
    TF = Hatchery,
    AS = Adjustment,
    OP = Production,
}
