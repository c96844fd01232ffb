using System.Windows;

namespace Backoffice.UI.Touch.Windows
{
    /// <summary>
    /// Interaction logic for StockEntryWindow.xaml
    /// </summary>
    public partial class StockEntryWindow : Window
    {
        public StockEntryWindow()
        {
            // Builds the controls declared in the XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
