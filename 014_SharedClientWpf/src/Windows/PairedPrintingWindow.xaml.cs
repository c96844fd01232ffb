/*
 * Code-behind for a login window with two input panels, a username form and an on-screen PIN pad.
 * The view model closes the window through its RequestClose event, which stores the login result
 * and sets the dialog result. When a panel becomes visible, its input box gets keyboard focus.
 * When the window's size changes, it moves so that its centre stays where it was.
 */
using System.Windows;
using Shared.Client.Wpf.ViewModels;
using System.Windows.Controls;
using Shared.Common;

namespace Shared.Client.Wpf.Windows;

/// <summary>
/// Interaktionslogik für LoginWindow.xaml
/// </summary>
public partial class LoginWindow
{
    public LoginWindowResult Result;

    public LoginWindow(LoginWindowViewModel viewModel)
    {
        InitializeComponent();
        viewModel.RequestClose += CloseWindow;

        DataContext = viewModel;
        SizeChanged += LoginWindow_SizeChanged;
        BackofficeStackPanel.IsVisibleChanged += BackofficeStackPanel_IsVisibleChanged;
        TouchStackPanel.IsVisibleChanged += TouchStackPanel_IsVisibleChanged;
    }

    private void BackofficeStackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is true)
        {
            // Focus is queued on the dispatcher rather than set at once, since the box may not yet
            // accept focus while visibility is still changing.
            Dispatcher.BeginInvoke(() => { UsernameTextBox.Focus(); });
        }
    }

    private void TouchStackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is true)
        {
            Dispatcher.BeginInvoke(() => { pinBox.Focus(); });
        }
    }

    private void LoginWindow_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (e.HeightChanged)
        {
            // Moves by half the size change so the centre stays put. For example, a height drop
            // from 400 to 300 moves Top down by 50.
            Top += (e.PreviousSize.Height - e.NewSize.Height) / 2;
        }

        if (e.WidthChanged)
        {
            Left += (e.PreviousSize.Width - e.NewSize.Width) / 2;
        }
    }

    private void CloseWindow(bool dialogResult, LoginWindowResult loginWindowResult)
    {
        Result = loginWindowResult;
        // Result is assigned before DialogResult, because setting DialogResult closes a modal
        // window.
        DialogResult = dialogResult;
    }

    private void Key_Click(object? sender, RoutedEventArgs e)
    {
        if (sender == null)
        {
            return;
        }

        if (sender is not Button button)
        {
            return;
        }

        // Appends the pressed key's content text, such as a digit, to the PIN.
        var content = button.Content.ToString();
        pinBox.Password = pinBox.Password + content;
    }

    private void Backspace_Click(object? sender, RoutedEventArgs e)
    {
        if (sender == null)
        {
            return;
        }

        if (sender is not Button button)
        {
            return;
        }

        // Without this check, the range below would fail on an empty password.
        if (string.IsNullOrEmpty(pinBox.Password))
        {
            return;
        }

        pinBox.Password = pinBox.Password[..^1];
    }
}
