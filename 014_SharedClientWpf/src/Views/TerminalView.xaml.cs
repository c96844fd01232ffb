/*
 * Creates its own terminal view model and re-raises that view model's RequestClose as this
 * control's RequestClose, so a containing element can react when the terminal asks to close.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Shared.Client.Wpf.ViewModels;
using Shared.DI.Infrastructure;

namespace Shared.Client.Wpf.Views;

public partial class TerminalView : UserControl
{
    public event EventHandler? RequestClose;

    public TerminalView()
    {
        InitializeComponent();

        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return;

        var viewModel = new TerminalViewModel();

        DataContext = viewModel;
        // The weak subscription keeps the view model's event from holding a strong reference to
        // this control.
        WeakEventManager<TerminalViewModel, EventArgs>.AddHandler(viewModel, "RequestClose", ViewModel_RequestClose);
    }

    private void ViewModel_RequestClose(object? sender, EventArgs e)
    {
        RequestClose?.Invoke(this, e);
    }
}
