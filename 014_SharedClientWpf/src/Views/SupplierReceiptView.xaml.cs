/*
 * Builds the markup, then binds the supplier receipt view model from the service locator as the
 * data context, except when running in the designer.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

public partial class SupplierReceiptView : UserControl
{
    public SupplierReceiptView()
    {
        InitializeComponent();

        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        var viewModel = ServiceLocator.GetRequiredService<SupplierReceiptViewModel>();
        DataContext = viewModel;
    }
}
