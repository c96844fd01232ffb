/*
 * Modal dialog that collects a report name, bound to itself so the text field updates the
 * generated ReportName property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Wpf.Common;
using System.Windows;
using System.Windows.Controls;

namespace Backoffice.UI.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ReportNameDialog.xaml
    /// </summary>
    [ObservableObject]
    public partial class ReportNameDialog : BackofficeWindow
    {
        [ObservableProperty]
        private string reportName = string.Empty;

        public ReportNameDialog()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and returns true to
            // the caller.
            DialogResult = true;
        }
    }
}
