/*
 * Wraps one machine's full product list with its creation time and version for import.
 */
namespace Telvorix.Models;

public class ProductImport
{
    public required ulong MachineNumber { get; init; } // UInt64
    public required DateTime CreationDateTime { get; init; }
    public required string Version { get; init; }
    public required List<Product> Products { get; init; }
}
