namespace Shared.Data.Enums;

/// <summary>
/// How eggs reach the grader: straight from the laying house through the accumulator, or loaded
/// from stock. Stored as the lower-case member name.
/// </summary>
public enum InfeedTypeCode
{
    Accumulator,
    Loader,

    EggInfeed = Accumulator,
}
