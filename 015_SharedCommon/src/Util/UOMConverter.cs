/*
 * Converts a quantity between units by scaling it through the two units' factors.
 */
namespace Shared.Common.Util;

public static class UOMConverter
{
    /// <summary>
    /// Calling with three arguments picks the overload without the optional parameter, so this
    /// rounds the plain result instead of recursing.
    /// </summary>
    public static double Convert(double quantity, double sourceFactor, double targetFactor, int decimals = 2) => 
        Math.Round(Convert(quantity, sourceFactor, targetFactor), decimals);

    /// <summary>
    /// Example: 500 with sourceFactor 1000 and targetFactor 1 gives 0.5.
    /// </summary>
    public static double Convert(double quantity, double sourceFactor, double targetFactor) => 
        (quantity / sourceFactor) * targetFactor;
}
