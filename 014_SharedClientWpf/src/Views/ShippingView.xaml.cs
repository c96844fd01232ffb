/*
 * Builds the markup, then binds the shipping view model from the service locator as the data
 * context; in the designer the control keeps its markup but gets no view model.
 */
using System.Windows;
using System.Windows.Controls;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Views;

public partial class ShippingView : UserControl
{
    public ShippingView()
    {
        InitializeComponent();

        if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        var viewModel = ServiceLocator.GetRequiredService<ShippingViewModel>();
        DataContext = viewModel;
    }

    private void ViewModel_DataUpdated()
    {
        grid.UpdateLayout();
    }
}
