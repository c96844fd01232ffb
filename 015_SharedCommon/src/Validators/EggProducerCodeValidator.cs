using System.Text.RegularExpressions;

namespace Shared.Common.Validators;

/// <summary>
/// Checks an egg producer code as printed on eggs: the production system digit (0 to 3), the
/// two-letter country code and the establishment number, ten characters at most (e.g. 3PT1234).
/// </summary>
public partial class EggProducerCodeValidator
{
    [GeneratedRegex("^[0-3][A-Z]{2}[A-Z0-9]{1,7}$")]
    private static partial Regex CodePattern();

    public bool Validate(string? eggProducerCode)
    {
        return !string.IsNullOrWhiteSpace(eggProducerCode) && CodePattern().IsMatch(eggProducerCode);
    }
}
