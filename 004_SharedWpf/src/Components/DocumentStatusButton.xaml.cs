/*
 * Code-behind for a user control whose content and behavior are defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Shared.Wpf.Components
{
    /// <summary>
    /// Interaction logic for DocumentStatusButton.xaml
    /// </summary>
    public partial class DocumentStatusButton : UserControl
    {
        public DocumentStatusButton()
        {
            InitializeComponent();
        }
    }
}
