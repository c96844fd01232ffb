using System.Windows;

namespace Backoffice.UI.Touch.Windows
{
    /// <summary>
    /// Interaction logic for TransportReceiptWindow.xaml
    /// </summary>
    public partial class TransportReceiptWindow : Window
    {
        public TransportReceiptWindow()
        {
            // Builds the controls declared in the XAML; named elements are null before this call.
            InitializeComponent();
        }
    }
}
