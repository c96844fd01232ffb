using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Backoffice.UI.Views
{
    public partial class TerminalDetailWindow : BackofficeWindow
    {
        private readonly TerminalDetailVM _viewModel;
        private readonly EventHandler _tabVisibilityHandler;

        public TerminalDetailWindow(Guid? terminalId = null)
        {
            InitializeComponent();
            _viewModel = new TerminalDetailVM(terminalId);
            DataContext = _viewModel;

            // Watch for visibility changes on tabs
            _tabVisibilityHandler = (s, e) => OnTabVisibilityChanged();
            Loaded += Window_Loaded;
            Closed += Window_Closed;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            foreach (var item in TabControl.Items)
                if (item is TabItem tab)
                    DependencyPropertyDescriptor
                        .FromProperty(VisibilityProperty, typeof(TabItem))
                        .RemoveValueChanged(tab, _tabVisibilityHandler);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Watch for tab visibility changes to ensure correct tab is selected
            WatchTabVisibilityChanges();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Attaches a Visibility listener to every TabItem so that hiding the selected tab moves
        /// the selection elsewhere.
        /// </summary>
        private void WatchTabVisibilityChanges()
        {
            // Watch for visibility changes on all tabs
            foreach (var item in TabControl.Items)
                if (item is TabItem tab)
                    DependencyPropertyDescriptor
                        .FromProperty(VisibilityProperty, typeof(TabItem))
                        .AddValueChanged(tab, _tabVisibilityHandler);
        }

        private void OnTabVisibilityChanged()
        {
            // If no tab is selected OR the selected tab became hidden
            if (TabControl.SelectedItem == null)
            {
                // Find first visible tab and select it
                SelectFirstVisibleTab();
                return;
            }

            // Check if currently selected tab is hidden
            if (TabControl.SelectedItem is TabItem selectedTab)
            {
                // A still-visible selection is left alone, so the user's choice is kept.
                if (selectedTab.Visibility == Visibility.Visible)
                    return;

                // Selected tab is hidden, find first visible one
                SelectFirstVisibleTab();
            }
        }

        /// <summary>
        /// Picks tabs in their declared order; with every tab hidden, SelectedIndex becomes -1 and
        /// nothing is selected.
        /// </summary>
        private void SelectFirstVisibleTab()
        {
            // Find first visible tab and select it
            foreach (var item in TabControl.Items)
                if (item is TabItem tabItem && tabItem.Visibility == Visibility.Visible)
                {
                    TabControl.SelectedItem = tabItem;
                    return;
                }

            // If no visible tabs, clear selection
            TabControl.SelectedIndex = -1;
        }
    }
}
