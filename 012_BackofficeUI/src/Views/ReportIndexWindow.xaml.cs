/*
 * Hosts the report index screen, resolving ReportIndexVM from the service locator and closing the
 * window whenever that view model raises RequestClose.
 */
using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

public partial class ReportIndexWindow : BackofficeWindow
{
    public ReportIndexWindow()
    {
        InitializeComponent();

        // Only initialize if not in design mode
        if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) return;

        // Only reached outside the designer, so design-time rendering never touches the service
        // locator.
        var viewModel = ServiceLocator.GetRequiredService<ReportIndexVM>();
        viewModel.RequestClose += ViewModel_RequestClose;

        DataContext = viewModel;
    }

    private void ViewModel_RequestClose()
    {
        Close();
    }
}
