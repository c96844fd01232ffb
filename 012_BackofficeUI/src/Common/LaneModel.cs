/*
 * Observable lane view model whose Fill brush follows Status through the generated change hook.
 */
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
namespace Backoffice.UI.Common;
public partial class LaneModel : ObservableObject
{
    [ObservableProperty]
    private int number;

    /// <summary>
    /// Stays red until Status first changes.
    /// </summary>
    [ObservableProperty]
    private Brush fill = Brushes.Red;

    [ObservableProperty]
    private Brush stroke = Brushes.Black;

    [ObservableProperty]
    private string status = string.Empty;

    partial void OnStatusChanged(string oldValue, string newValue)
    {
        UpdateFillBasedOnStatus();
    }

    private void UpdateFillBasedOnStatus()
    {
        // Matching is exact and case-sensitive, so any other text, including empty, gives light
        // blue.
        Fill = Status switch
        {
            "Active" => Brushes.LightGreen,
            "Idle" => Brushes.Gray,
            "Error" => Brushes.Red,
            _ => Brushes.LightBlue
        };
    }
}
