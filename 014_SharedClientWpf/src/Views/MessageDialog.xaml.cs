/*
 * A message window whose text, buttons and icon are picked in the constructor and exposed as
 * observable properties that its XAML binds to through its own DataContext. The constructor maps a
 * button set to the buttons that become visible, and an icon kind to a glyph, a color and
 * visibility, then loads the XAML. Each generated command stores a result and closes the window,
 * so Result holds the choice once the window has closed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Wpf.Components;
using Shared.Wpf.Enums;
using System.Windows;
using System.Windows.Media;

namespace Shared.Client.Wpf.Views;
[ObservableObject]
public partial class MessageDialog : TerminalDialog
{
    /// <summary>
    /// Keeps the enum default until one of the four commands runs; closing the window any other way
    /// leaves it there.
    /// </summary>
    public MessageDialogResult Result { get; private set; }

    [ObservableProperty]
    private Visibility iconVisibility = Visibility.Collapsed;

    [ObservableProperty]
    private Brush iconColor = Brushes.Orange;

    [ObservableProperty]
    private FontAwesomeIcon iconImage = FontAwesomeIcon.ScrewdriverWrench;

    /// <summary>
    /// All button visibilities start collapsed, so each case below only switches on the buttons its
    /// set uses.
    /// </summary>
    [ObservableProperty]
    private Visibility yesButtonVisibility = Visibility.Collapsed;

    [ObservableProperty]
    private Visibility noButtonVisibility = Visibility.Collapsed;

    [ObservableProperty]
    private Visibility okButtonVisibility = Visibility.Collapsed;

    [ObservableProperty]
    private Visibility cancelButtonVisibility = Visibility.Collapsed;

    [ObservableProperty]
    private string windowTitle = string.Empty;

    [ObservableProperty]
    private string message = string.Empty;
    /// <summary>
    /// Leaves DataContext unset and every property at its default.
    /// </summary>
    public MessageDialog()
    {
        InitializeComponent();
    }
    public MessageDialog(string message, string title = "", MessageDialogButton button = MessageDialogButton.Ok, MessageDialogIcon icon = MessageDialogIcon.None)
    {
        // Set before the properties and InitializeComponent, so the XAML bindings resolve against
        // these generated properties.
        DataContext = this;

        WindowTitle = title;
        Message = message;

        // For example, OkCancel shows Ok and Cancel while Yes and No stay collapsed; a value with
        // no case shows no buttons.
        switch (button)
        {
            case MessageDialogButton.Ok:
                OkButtonVisibility = Visibility.Visible;
                break;
            case MessageDialogButton.OkCancel:
                OkButtonVisibility = Visibility.Visible;
                CancelButtonVisibility = Visibility.Visible;
                break;
            case MessageDialogButton.YesNo:
                YesButtonVisibility = Visibility.Visible;
                NoButtonVisibility = Visibility.Visible;
                break;
            case MessageDialogButton.YesNoCancel:
                YesButtonVisibility = Visibility.Visible;
                NoButtonVisibility = Visibility.Visible;
                CancelButtonVisibility = Visibility.Visible;
                break;
        }

        switch (icon)
        {
            // An icon value with no case keeps the icon collapsed, with the default glyph and
            // color.
            case MessageDialogIcon.None:
                IconVisibility = Visibility.Collapsed;
                break;
            case MessageDialogIcon.Info:
                IconImage = FontAwesomeIcon.CircleInfo;
                IconColor = Brushes.CadetBlue;
                IconVisibility = Visibility.Visible;
                break;
            case MessageDialogIcon.Question:
                IconImage = FontAwesomeIcon.CircleQuestion;
                IconColor = Brushes.White;
                IconVisibility = Visibility.Visible;
                break;
            case MessageDialogIcon.Warning:
                IconImage = FontAwesomeIcon.ScrewdriverWrench;
                IconColor = Brushes.Orange;
                IconVisibility = Visibility.Visible;
                break;
            case MessageDialogIcon.Error:
                IconImage = FontAwesomeIcon.CircleExclamation;
                IconColor = Brushes.Red;
                IconVisibility = Visibility.Visible;
                break;
            case MessageDialogIcon.OK:
                IconImage = FontAwesomeIcon.CircleCheck;
                IconColor = Brushes.Green;
                IconVisibility = Visibility.Visible;
                break;
        }

        // Runs last, so the XAML loads with DataContext and every property already set.
        InitializeComponent();
    }

    /// <summary>
    /// RelayCommand generates YesCommand and its siblings for the buttons; Result is written before
    /// Close so it is ready when the window closes.
    /// </summary>
    [RelayCommand] private void Yes() { Result = MessageDialogResult.Yes;  Close(); }
    [RelayCommand] private void No() { Result = MessageDialogResult.No; Close(); }
    [RelayCommand] private void Ok() { Result = MessageDialogResult.Ok; Close(); }
    [RelayCommand] private void Cancel() { Result = MessageDialogResult.Cancel; Close(); }
}
