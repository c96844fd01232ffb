using Shared.Common;
using System.Collections.ObjectModel;

namespace Shared.Client.Models;

/// <summary>
/// One row of the egg grader's lane grid: a track group and a check box for each of the grader's
/// lanes, numbered "1" to numLanes as EggGraderModel.TrackGroupLaneMappings stores them.
/// </summary>
public class TrackGroupLaneMappingViewModel
{
    public TrackGroupViewModel TrackGroup { get; }
    public ObservableCollection<SelectableItem<string>> Lanes { get; } = [];

    public TrackGroupLaneMappingViewModel(TrackGroupViewModel trackGroup, int numLanes, List<string> selectedLanes)
    {
        TrackGroup = trackGroup;
        for (int lane = 1; lane <= numLanes; lane++)
        {
            var name = lane.ToString();
            Lanes.Add(new SelectableItem<string>(name, selectedLanes.Contains(name)));
        }
    }
}
