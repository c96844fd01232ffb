// Stand-in for gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop), which is not served here: the
// attached properties the .xaml sets (IsDragSource, IsDropTarget, DropHandler, DragDropContext),
// doing the drag with WPF's own System.Windows.DragDrop on a list (ItemsControl).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop;

public static class DragDrop
{
    private const string DataFormat = "GongSolutions.Wpf.DragDrop";
    private static Point _dragStart;
    private static object? _pressedItem;
    private static DragInfo? _dragInfo;

    public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
        "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));
    public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
    public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
        "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));
    public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
    public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

    public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
        "DropHandler", typeof(IDropTarget), typeof(DragDrop), new PropertyMetadata(null));
    public static IDropTarget? GetDropHandler(UIElement target) => (IDropTarget?)target.GetValue(DropHandlerProperty);
    public static void SetDropHandler(UIElement target, IDropTarget? value) => target.SetValue(DropHandlerProperty, value);

    public static readonly DependencyProperty DragDropContextProperty = DependencyProperty.RegisterAttached(
        "DragDropContext", typeof(string), typeof(DragDrop), new PropertyMetadata(string.Empty));
    public static string GetDragDropContext(UIElement target) => (string)target.GetValue(DragDropContextProperty);
    public static void SetDragDropContext(UIElement target, string value) => target.SetValue(DragDropContextProperty, value);

    private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ItemsControl list) return;
        if ((bool)e.NewValue)
        {
            list.PreviewMouseLeftButtonDown += Source_PreviewMouseLeftButtonDown;
            list.PreviewMouseMove += Source_PreviewMouseMove;
        }
        else
        {
            list.PreviewMouseLeftButtonDown -= Source_PreviewMouseLeftButtonDown;
            list.PreviewMouseMove -= Source_PreviewMouseMove;
        }
    }

    private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ItemsControl list) return;
        list.AllowDrop = (bool)e.NewValue;
        if ((bool)e.NewValue)
        {
            list.DragOver += Target_DragOver;
            list.Drop += Target_Drop;
        }
        else
        {
            list.DragOver -= Target_DragOver;
            list.Drop -= Target_Drop;
        }
    }

    private static void Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        var list = (ItemsControl)sender;
        _dragStart = e.GetPosition(list);
        var container = e.OriginalSource is DependencyObject hit ? ItemsControl.ContainerFromElement(list, hit) : null;
        _pressedItem = container == null ? null : list.ItemContainerGenerator.ItemFromContainer(container);
        if (_pressedItem == DependencyProperty.UnsetValue) _pressedItem = null;
    }

    private static void Source_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        var list = (ItemsControl)sender;
        if (e.LeftButton != MouseButtonState.Pressed || _pressedItem == null || _dragInfo != null) return;
        var delta = e.GetPosition(list) - _dragStart;
        if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance &&
            Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance) return;

        _dragInfo = new DragInfo(list, _pressedItem);
        try
        {
            // This stub drags only the one pressed item and offers only Move, whereas
            // gong-wpf-dragdrop also drags every selected item of a multi-selection.
            System.Windows.DragDrop.DoDragDrop(list, new DataObject(DataFormat, _pressedItem), DragDropEffects.Move);
        }
        finally
        {
            _dragInfo = null;
            _pressedItem = null;
        }
    }

    private static IDropInfo? Handle(object sender, DragEventArgs e, bool drop)
    {
        e.Handled = true;
        e.Effects = DragDropEffects.None;
        if (_dragInfo == null || !e.Data.GetDataPresent(DataFormat)) return null;
        var list = (ItemsControl)sender;
        var handler = GetDropHandler(list);
        // When no DropHandler is set, nothing can be dropped in this stub, whereas
        // gong-wpf-dragdrop falls back to its default drop handler.
        if (handler == null) return null;
        var dropInfo = new DropInfo(list, e, _dragInfo);
        handler.DragOver(dropInfo);
        if (drop && dropInfo.Effects != DragDropEffects.None)
            handler.Drop(dropInfo);
        e.Effects = dropInfo.Effects;
        // The DropTargetAdorner the handler picks is never drawn in this stub, unlike in
        // gong-wpf-dragdrop, which shows it over the target list.
        return dropInfo;
    }

    private static void Target_DragOver(object sender, DragEventArgs e) => Handle(sender, e, drop: false);

    private static void Target_Drop(object sender, DragEventArgs e) => Handle(sender, e, drop: true);
}
