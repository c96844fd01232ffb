/*
 * Extends TextBox with a bindable SearchCommand that runs on Enter and after the template's clear
 * button empties the text. The command always gets a null parameter and runs only when CanExecute
 * allows. The clear button is looked up by name in the template, and it is visible only while the
 * text is not empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Shared.Wpf.Components;

/// <summary>
/// A custom text box control with search functionality and a clear button.
/// </summary>
public class SearchBox : TextBox
{
    /// <summary>
    /// Identifies the <see cref="SearchCommand"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SearchCommandProperty;

    static SearchBox()
    {
        SearchCommandProperty = DependencyProperty.Register(nameof(SearchCommand), typeof(ICommand), typeof(SearchBox), new PropertyMetadata(null));

        // Makes WPF use the default style keyed to SearchBox, and that style's template must
        // contain a Button named ClearButton.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox), new FrameworkPropertyMetadata(typeof(SearchBox)));
    }

    public SearchBox()
    {
        TextChanged += OnTextChanged;
    }



    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        var clearButton = GetTemplateChild("ClearButton") as Button;
        // Throws if the template has no Button named ClearButton.
        clearButton!.Click += ClearButton_Click;
    }

    /// <summary>
    /// Gets or sets the command to execute when searching.
    /// </summary>
    public ICommand SearchCommand
    {
        get => (ICommand)GetValue(SearchCommandProperty);
        set => SetValue(SearchCommandProperty, value);
    }
    
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        base.OnPreviewKeyDown(e);

        if (e.Key == Key.Enter)
        {
            if (SearchCommand != null && SearchCommand.CanExecute(null))
            {
                SearchCommand.Execute(null);
            }

            // Enter is marked handled even when no command can run, so it goes no further.
            e.Handled = true;
        }
    }
    
    private void ClearButton_Click(object sender, RoutedEventArgs e)
    {
        // Emptying Text raises TextChanged, which collapses the clear button before the command
        // runs.
        Text = "";
        
        if (SearchCommand != null && SearchCommand.CanExecute(null))
        {
            SearchCommand.Execute(null);
        }
    }
    
    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // Before the template is applied, no button is found and the visibility is left unchanged.
        if (GetTemplateChild("ClearButton") is Button clearButton)
        {
            clearButton.Visibility = string.IsNullOrEmpty(Text)
                ? Visibility.Collapsed
                : Visibility.Visible;
        }
    }
}
