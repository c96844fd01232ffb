/*
 * Snapshot of one machine's lanes, stamped with machine number, creation time and version.
 */
namespace Telvorix.Models;

public class LaneActual
{
    public required UInt64 MachineNumber { get; init; }
    public required DateTime CreationDateTime { get; init; }
    public required string Version { get; init; }

    public required List<Lane> Lanes { get; init; }
}
