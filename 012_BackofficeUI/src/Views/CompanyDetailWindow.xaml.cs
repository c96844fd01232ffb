/*
 * Window that uses a CompanyDetailVM, created with no arguments, as its data context. Unlike the
 * dialog windows in this folder, it exposes no Result field and never sets DialogResult.
 */
using Backoffice.UI.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views
{
    /// <summary>
    /// Interaction logic for CompanyDetailWindow.xaml
    /// </summary>
    public partial class CompanyDetailWindow : BackofficeWindow
    {
        #region Private Fields

        private CompanyDetailVM _viewModel;

        #endregion

        #region Constructors
        public CompanyDetailWindow()
        {
            InitializeComponent();

            _viewModel = new CompanyDetailVM();
            this.DataContext = _viewModel; ;
        }
        #endregion

        #region Event handlers
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Closes without setting DialogResult, so if the window was opened with ShowDialog, that
        /// call returns false.
        /// </summary>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
