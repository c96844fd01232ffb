/*
 * Bundles one machine's product templates with the list's creation time and version string.
 */
namespace Telvorix.Models;

public record ProductList
{
    public required ulong MachineNumber { get; init; } // UInt64
    public required DateTime CreationDateTime { get; init; }
    public required string Version { get; init; }
    public required List<ProductTemplate> ProductTemplates { get; init; }
}
