/*
 * Provides attached properties that turn a TextBox into a touch-style field. With
 * IsKeyboardEnabled true, the box becomes read-only, and a mouse press opens a modal numeric
 * keypad or on-screen keyboard dialog instead of placing a caret. The dialog is chosen from the
 * TextBox's InputScope and seeded with the current text and the attached Title. Its Result
 * replaces the text only when the dialog returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Shared.Wpf.Dialogs;
using WindowsInput;
using WindowsInput.Native;

namespace Shared.Wpf.Behaviors;

public static class KeyboardSupport
{
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.RegisterAttached("Title", typeof(string), typeof(KeyboardSupport), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty IsKeyboardEnabledProperty =
        DependencyProperty.RegisterAttached("IsKeyboardEnabled", typeof(bool), typeof(KeyboardSupport), new PropertyMetadata(false, OnIsKeyboardEnabledChanged));

    public static string GetTitle(DependencyObject obj)
    {
        return (string)obj.GetValue(TitleProperty);
    }

    public static void SetTitle(DependencyObject obj, string value)
    {
        obj.SetValue(TitleProperty, value);
    }

    public static bool GetIsKeyboardEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsKeyboardEnabledProperty);
    }

    public static void SetIsKeyboardEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsKeyboardEnabledProperty, value);
    }

    /// <summary>
    /// Only TextBox targets react, and turning the property off removes the mouse handler but
    /// leaves IsReadOnly set to true.
    /// </summary>
    private static void OnIsKeyboardEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is TextBox textBox)
        {
            if ((bool)e.NewValue)
            {
                // Prevent editing the TextBox directly
                textBox.IsReadOnly = true;

                // Open keyboard on mouse down
                textBox.PreviewMouseDown += TextBox_MouseDown;
            }
            else
            {
                textBox.PreviewMouseDown -= TextBox_MouseDown;
            }
        }
    }

    private static void TextBox_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not TextBox textBox)
        {
            return;
        }

        // A press whose original source sits inside a Button keeps its normal handling and opens
        // no dialog, so buttons hosted in the TextBox template still work.
        if (e.OriginalSource is DependencyObject d && FindAncestor<Button>(d) is not null)
        {
            return;
        }

        // Prevent editing
        e.Handled = true;

        // Decide which keyboard to show based on InputScope
        var isDigitsInput = textBox.InputScope?.Names?.Cast<InputScopeName>()
            .Any(n => n.NameValue == InputScopeNameValue.Digits) == true;

        // Show appropriate keyboard dialog and wait for user action
        Application.Current.Dispatcher.BeginInvoke(() =>
        {
            // This runs at Background priority, so the mouse event finishes routing before
            // ShowDialog starts its nested message loop.
            if (isDigitsInput)
            {
                ShowNumericKeypad(textBox);
            }
            else
            {
                ShowOnScreenKeyboard(textBox);
            }

            // Allow the TextBox to receive focus again
            textBox.Focusable = true;
        }, DispatcherPriority.Background);
    }

    private static void ShowNumericKeypad(TextBox textBox)
    {
        var numpadWindow = new NumericKeypadDialog(textBox.Text, GetTitle(textBox));
        // The text changes only on OK, cancelling keeps the old value, and focus returns to the
        // box either way.
        if (numpadWindow.ShowDialog() == true)
        {
            textBox.Text = numpadWindow.Result;
        }

        textBox.Focus();
    }

    private static void ShowOnScreenKeyboard(TextBox textBox)
    {
        var keyboardWindow = new OnScreenKeyboardDialog(textBox.Text, GetTitle(textBox));
        if (keyboardWindow.ShowDialog() == true)
        {
            textBox.Focus();
            textBox.Text = keyboardWindow.Result;

            // For some unknown reason the new Text is not inserted without doing a key press
            SendKey(VirtualKeyCode.RETURN);
        }

        textBox.Focus();
    }

    /// <summary>
    /// Synthesizes a real key press through the operating system input queue, so it reaches
    /// whichever element has keyboard focus, which is why the TextBox is focused first.
    /// </summary>
    private static void SendKey(VirtualKeyCode key)
    {
        var sim = new InputSimulator();
        sim.Keyboard.KeyPress(key);
    }

    /// <summary>
    /// Walks visual parents upward, starting with current itself, and returns the first element of
    /// type T, or null after passing the root.
    /// </summary>
    private static T? FindAncestor<T>(DependencyObject? current) where T : DependencyObject
    {
        while (current != null)
        {
            if (current is T ancestor)
            {
                return ancestor;
            }

            current = VisualTreeHelper.GetParent(current);
        }

        return null;
    }
}
