/*
 * WPF code-behind that builds this window from its XAML markup, then attaches handlers to the
 * window's Activated and Deactivated events.
 */
using System;
using System.Windows;

namespace Backoffice.UI.Touch.Windows
{
    /// <summary>
    /// Interaction logic for InternalMovementWindow.xaml
    /// </summary>
    public partial class InternalMovementWindow : Window
    {
        public InternalMovementWindow()
        {
            InitializeComponent();
            // Deactivated fires when the window stops being the foreground window, and Activated
            // when it becomes foreground again.
            this.Deactivated += ReprintDocumentDialog_Deactivated;
            this.Activated += ReprintDocumentDialog_Activated;
        }

        private void ReprintDocumentDialog_Activated(object? sender, EventArgs e)
        {
        }

        private void ReprintDocumentDialog_Deactivated(object? sender, EventArgs e)
        {
        }

    }
}
