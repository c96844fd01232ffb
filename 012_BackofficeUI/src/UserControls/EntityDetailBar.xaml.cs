/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;


namespace Backoffice.UI.UserControls
{
    public partial class EntityDetailBar : UserControl
    {
        public EntityDetailBar() => InitializeComponent();
    }
}
