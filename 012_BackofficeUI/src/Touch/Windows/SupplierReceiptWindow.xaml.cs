using System.Windows;

namespace Backoffice.UI.Touch.Windows
{
    /// <summary>
    /// Interaction logic for SupplierReceiptWindow.xaml
    /// </summary>
    public partial class SupplierReceiptWindow : Window
    {
        public SupplierReceiptWindow()
        {
            // Builds the controls declared in the XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
