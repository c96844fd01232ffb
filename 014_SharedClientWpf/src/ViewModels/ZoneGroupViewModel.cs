/*
 * Wraps a list of zone group numbers and shows them as one description; for example, 1, 4 and 7
 * give "1, 4, 7".
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Shared.Client.Wpf.ViewModels;

public partial class ZoneGroupViewModel : ObservableObject
{
    public List<int> ZoneGroups { get; set; }

    public string Description
    {
        get
        {
            return string.Join(", ", ZoneGroups);
        }
    }

    public ZoneGroupViewModel(List<int> zoneGroups)
    {
        ZoneGroups = zoneGroups;
    }
}
