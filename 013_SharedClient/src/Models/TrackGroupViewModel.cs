namespace Shared.Client.Models;

/// <summary>
/// A group of grader tracks that share lanes: tracks 1 and 2 are group 0, 3 and 4 group 1, and an
/// odd last track is a group of its own.
/// </summary>
public class TrackGroupViewModel
{
    public int TrackGroupNum { get; }
    public List<int> Tracks { get; }

    /// <summary>
    /// Shown in the lane grid, for example "Tapetes 1 e 2".
    /// </summary>
    public string Name => (Tracks.Count > 1 ? "Tapetes " : "Tapete ") + string.Join(" e ", Tracks);

    public TrackGroupViewModel(int trackGroupNum, List<int> tracks)
    {
        TrackGroupNum = trackGroupNum;
        Tracks = tracks;
    }
}
