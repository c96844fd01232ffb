/*
 * Sets the stock entry view model from the service locator as the data context before
 * InitializeComponent builds the markup; in design mode only the markup is built.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Shared.Client.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

public partial class StockEntryView : UserControl
{
    public StockEntryView()
    {
        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
        {
            InitializeComponent();
            return;
        }

        DataContext = ServiceLocator.GetRequiredService<StockEntryViewModel>();
        InitializeComponent();
    }
}
