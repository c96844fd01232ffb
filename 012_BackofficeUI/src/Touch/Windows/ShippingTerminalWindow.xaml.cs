using System.Windows;

namespace Backoffice.UI.Touch.Windows
{
    /// <summary>
    /// Interaction logic for ShippingTerminalWindow.xaml
    /// </summary>
    public partial class ShippingTerminalWindow : Window
    {
        public ShippingTerminalWindow()
        {
            // Builds the controls declared in the XAML; named elements are null before this call.
            InitializeComponent();

        }
    }
}
