/*
 * Wraps a list of StopData with a machine number, creation time and version text.
 */
namespace Telvorix.Models
{
    public record StopDataList
    {
        public required ulong MachineNumber { get; init; }
        public required DateTime CreationDateTime { get; init; }
        public required string Version { get; init; }
        public required List<StopData> StopDatas { get; init; }
    }
}
