/*
 * Holds the production screen's lanes in an observable collection for the view to bind to. The
 * constructor and the Refresh command both rebuild it through FillLanes.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Backoffice.UI.Common;

namespace Backoffice.UI.ViewModels;

public partial class ProductionVM : ObservableObject
{

    #region Commands
    [RelayCommand]
    protected void Refresh()
    {
        FillLanes();
    }
    #endregion Commands
    [ObservableProperty]
    private ObservableCollection<LaneModel> lanes = [];

    public ProductionVM()
    {
        FillLanes();
    }

    private void FillLanes()
    {
        // Clearing first makes a refresh replace the lanes instead of appending a second set.
        Lanes.Clear();
        // Builds 14 lanes numbered 1 to 14, each light blue with a black outline and status
        // "Active".
        for (var laneNum = 0; laneNum < 14; laneNum++)
        {
            Lanes.Add(
                new LaneModel()
                {
                    Number = laneNum + 1,
                    Fill = System.Windows.Media.Brushes.LightBlue,
                    Stroke = System.Windows.Media.Brushes.Black,
                    Status = "Active"
                }
            );
        }

    }

}
