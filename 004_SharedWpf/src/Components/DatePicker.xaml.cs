/*
 * Subclasses the WPF DatePicker so that it loads its own XAML markup.
 */
using System.Windows.Controls;

namespace Shared.Wpf.Components;
public partial class DatePicker : System.Windows.Controls.DatePicker
{
    public DatePicker()
    {
        InitializeComponent();
    }
}
