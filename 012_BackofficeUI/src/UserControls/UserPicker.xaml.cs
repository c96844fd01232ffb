/*
 * A WPF picker keeps the chosen user in a bindable property. The icon command opens a modal search
 * window and takes its user only when the dialog is confirmed with a result. The clear command
 * sets the selection to null.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Backoffice.UI.UserControls;

[ObservableObject]
public partial class UserPicker : UserControl
{
    /// <summary>
    /// BindsTwoWayByDefault makes picks and clears flow back to a bound source without setting
    /// Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty SelectedUserProperty =
            DependencyProperty.Register(nameof(SelectedUser), typeof(User), typeof(UserPicker),
                    new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public User? SelectedUser
    {
        get => (User?)GetValue(SelectedUserProperty);
        set => SetValue(SelectedUserProperty, value);
    }

    public UserPicker()
    {
        InitializeComponent();
    }

    [RelayCommand]
    private async Task IconClick()
    {
        var win = new UserSearchWindow();

        var result = win.ShowDialog();
        // A null or false result means the dialog was closed without confirming, so the current
        // selection stays.
        if (result == null || !result.Value) return;

        if (win.Result == null) return;

        SelectedUser = win.Result;

        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task ClearClick()
    {
        SelectedUser = null;
        await Task.CompletedTask;
    }
}
