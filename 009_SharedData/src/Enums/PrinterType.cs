namespace Shared.Data.Enums;

/// <summary>
/// What a printer prints: documents or labels (a terminal names one terminal for each).
/// </summary>
public enum PrinterType
{
    Document,
    Label,
}
