/*
 * Shows user details through a view model built from the optional user id passed to the
 * constructor, and the cancel button simply closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interação lógica para UserDetailWindow.xaml
/// </summary>
public partial class UserDetailWindow : BackofficeWindow
{
    private readonly UserDetailVM _viewModel;

    public UserDetailWindow(Guid? userId = null)
    {
        InitializeComponent();

        // A null id is passed to the view model unchanged.
        _viewModel = new UserDetailVM(userId);
        DataContext = _viewModel;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {

    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
    
        Close();
    }
}
