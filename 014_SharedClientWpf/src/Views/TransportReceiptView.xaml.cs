/*
 * Builds the markup and, outside the designer, binds the transport receipt view model from the
 * service locator as the data context.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Telvorix.Models;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;
using Shared.Events;

namespace Shared.Client.Wpf.Views;

public partial class TransportReceiptView : UserControl
{
    public TransportReceiptView()
    {
        InitializeComponent();

        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        var viewModel = ServiceLocator.GetRequiredService<TransportReceiptViewModel>();
        DataContext = viewModel;
    }
}
