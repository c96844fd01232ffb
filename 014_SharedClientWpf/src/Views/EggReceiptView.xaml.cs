/*
 * Binds the egg receipt view model from the service locator to this control and re-runs layout on
 * the grid whenever the view model raises DataUpdated; in the designer the control keeps its
 * markup but gets no view model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Shared.Client.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

public partial class EggReceiptView : UserControl
{
    public EggReceiptView()
    {
        InitializeComponent();

        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        EggReceiptViewModel viewModel = ServiceLocator.GetRequiredService<EggReceiptViewModel>();        
        viewModel.DataUpdated += ViewModel_DataUpdated;
        DataContext = viewModel;
    }

    private void ViewModel_DataUpdated()
    {
        grid.UpdateLayout();
    }
}
