namespace Shared.Common.Validators;

/// <summary>
/// Outcome of a validator: valid, or invalid with the reason shown to the user.
/// </summary>
public class ValidationResult
{
    public bool IsValid { get; private init; }
    public string Reason { get; private init; } = string.Empty;

    public static ValidationResult Success() => new() { IsValid = true };

    public static ValidationResult Fail(string reason) => new() { IsValid = false, Reason = reason };
}
