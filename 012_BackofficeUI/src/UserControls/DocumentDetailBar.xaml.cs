/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;


namespace Backoffice.UI.UserControls
{
    public partial class DocumentDetailBar : UserControl
    {
        public DocumentDetailBar()
        {
            InitializeComponent();
        }
    }
}
