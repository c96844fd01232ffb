/*
 * Lets a caller pick a user in a dialog: when the view model raises RequestClose, the chosen user
 * goes into Result and the dialog ends.
 */
using System.Windows;
using System.Windows.Controls;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interação lógica para UserSearchWindow.xaml
/// </summary>
public partial class UserSearchWindow : BackofficeWindow
{
    public User Result;

    public UserSearchWindow()
    {
        var viewModel = ServiceLocator.GetRequiredService<UserSearchVM>();
        DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;
        
        InitializeComponent();
    }
    
    private void ViewModel_RequestClose(bool hasResult, User result)
    {
        Result = result;
        // Setting DialogResult closes a window shown with ShowDialog, and ShowDialog then returns
        // hasResult to the caller.
        DialogResult = hasResult;
    }
}
