/*
 * Window that shows a VAT number with its name and address, and closes with a true or false result
 * from its two buttons.
 */
using Shared.Client.Wpf.Common;
using System.Windows;
using System.Windows.Controls;

namespace Backoffice.UI.Views.Dialogs;

/// <summary>
/// Interaction logic for ViesConfirmationDialog.xaml
/// </summary>
public partial class ViesConfirmationDialog : BackofficeWindow
{
    public ViesConfirmationDialog(string vatNumber, string name, string address)
    {
        InitializeComponent();

        // WPF bindings can read these anonymous-type properties but cannot write them back.
        DataContext = new { VatNumber = vatNumber, Name = name, Address = address };
    }

    private void Confirm_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
