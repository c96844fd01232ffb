/*
 * Declares the bindable surface of a control for choosing several entities. The host supplies the
 * collection of chosen BaseEntity items, the commands that add and remove them, and a caption path
 * string. This code-behind contains no selection logic of its own.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Entity = Shared.Data.Entities.BaseEntity;

namespace Backoffice.UI.UserControls;

public partial class EntityMultiselectBox : UserControl
{
    /// <summary>
    /// Registered without metadata, so each property defaults to null and binds one-way unless the
    /// host asks for Mode=TwoWay; SelectedItems stays null until the host sets or binds it.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register(
            nameof(SelectedItems),
            typeof(ObservableCollection<Entity>),
            typeof(EntityMultiselectBox));

    /// <summary>
    /// Adding and removing are delegated to host-supplied commands, which stay null when nothing is
    /// bound.
    /// </summary>
    public static readonly DependencyProperty AddCommandProperty =
        DependencyProperty.Register(
            nameof(AddCommand),
            typeof(ICommand),
            typeof(EntityMultiselectBox));

    public static readonly DependencyProperty RemoveCommandProperty =
        DependencyProperty.Register(
            nameof(RemoveCommand),
            typeof(ICommand),
            typeof(EntityMultiselectBox));

    public static readonly DependencyProperty CaptionPathProperty =
        DependencyProperty.Register(
            nameof(CaptionPath),
            typeof(string),
            typeof(EntityMultiselectBox));

    public EntityMultiselectBox() => InitializeComponent();

    public ObservableCollection<Entity> SelectedItems
    {
        get => (ObservableCollection<Entity>)GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    public ICommand AddCommand
    {
        get => (ICommand)GetValue(AddCommandProperty);
        set => SetValue(AddCommandProperty, value);
    }

    public ICommand RemoveCommand
    {
        get => (ICommand)GetValue(RemoveCommandProperty);
        set => SetValue(RemoveCommandProperty, value);
    }

    public string? CaptionPath
    {
        get => (string?)GetValue(CaptionPathProperty);
        set => SetValue(CaptionPathProperty, value);
    }
}
