/*
 * Groups one machine's products built from templates with their creation time and version, as one
 * import payload.
 */
namespace Telvorix.Models;

public class ProductFromTemplateImport
{
    public required ulong MachineNumber { get; init; } // UInt64
    public required DateTime CreationDateTime { get; init; }
    public required string Version { get; init; }
    public required List<ProductFromTemplate> Products { get; init; }
}
