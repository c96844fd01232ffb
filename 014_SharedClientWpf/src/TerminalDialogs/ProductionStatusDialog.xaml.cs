using System.Windows;
using Shared.Data.Entities;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

/// <summary>
/// Shows where a production of the run stands: product, packaging, order, state, start, lanes and
/// the quantity produced against the planned one. Read only.
/// </summary>
public partial class ProductionStatusDialog : TerminalDialog
{
    public ProductionStatusDialog(ProductionRunProduct productionRunProduct)
    {
        InitializeComponent();
        DataContext = productionRunProduct;
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
