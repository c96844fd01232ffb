namespace Shared.Util;

/// <summary>
/// Barcode checks.
/// </summary>
public static class BarcodeUtil
{
    /// <summary>
    /// True for a GTIN-8, -12, -13 or -14 of digits only whose last digit is the GS1 check digit;
    /// false for a blank value.
    /// </summary>
    public static bool ValidateGTIN(string? gtin)
    {
        if (string.IsNullOrEmpty(gtin) || gtin.Length is not (8 or 12 or 13 or 14) || !gtin.All(char.IsAsciiDigit))
        {
            return false;
        }

        // From the digit left of the check digit leftwards, weights alternate 3 and 1.
        var sum = 0;
        for (int i = gtin.Length - 2, weight = 3; i >= 0; i--, weight = 4 - weight)
        {
            sum += (gtin[i] - '0') * weight;
        }

        return (10 - sum % 10) % 10 == gtin[^1] - '0';
    }
}
