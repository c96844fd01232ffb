using System.Windows;
using System.Windows.Controls;
using Shared.Wpf.Attributes;
using Shared.Wpf.Enums;

namespace Shared.Wpf.Components;

/// <summary>
/// TextBlock element which displays Font Awesome icons
/// </summary>
public class FAIcon : TextBlock
{
    #region Properties

    /// <summary>
    /// Icon of fa icon
    /// </summary>
    public FontAwesomeIcon Icon
    {
        get { return (FontAwesomeIcon)base.GetValue(IconProperty); }
        set { base.SetValue(IconProperty, value); }
    }
    
    #endregion
    
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register("Icon", typeof(FontAwesomeIcon), typeof(FAIcon), new PropertyMetadata(FontAwesomeIcon.ArrowDownFromBracket, OnIconChanged));
    
    static FAIcon()
    {
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FAIcon), new FrameworkPropertyMetadata(typeof(FAIcon)));
    }
    
    /// <summary>
    /// Set icon each time the icon value changes
    /// </summary>   
    private static void OnIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        FAIcon component = (FAIcon)d;
        FontAwesomeIcon icon = (FontAwesomeIcon)e.NewValue;
        // Each change rewrites Text with the character tied to the icon.
        component.Text = IconAttribute.GetIconUnicode(icon);
    }

    public FAIcon()
    {
        // The constructor sets Text because the change callback does not fire for the default
        // value.
        Text = IconAttribute.GetIconUnicode(Icon);
    }
}
