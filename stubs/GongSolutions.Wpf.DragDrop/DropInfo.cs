// Stand-in for gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop), which is not served here: only the
// members TerminalTemplateDetailVM and its window use (IDropTarget, IDropInfo, IDragInfo,
// DropTargetAdorners, RelativeInsertPosition and the DragDrop attached properties).
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GongSolutions.Wpf.DragDrop;

/// <summary>A view model that decides what a drop on its list does.</summary>
public interface IDropTarget
{
    void DragOver(IDropInfo dropInfo);
    void Drop(IDropInfo dropInfo);
}

/// <summary>Where the drop lands relative to the item under the mouse.</summary>
public enum RelativeInsertPosition
{
    BeforeTargetItem = 1,
    AfterTargetItem = 2
}

/// <summary>The adorner kind a drop handler picks; here only the choice is kept.</summary>
public static class DropTargetAdorners
{
    public static Type Highlight { get; } = typeof(DropTargetHighlightAdorner);
}

public sealed class DropTargetHighlightAdorner { }

public interface IDragInfo
{
    UIElement VisualSource { get; }
    IEnumerable? SourceCollection { get; }
}

public interface IDropInfo
{
    object? Data { get; }
    IDragInfo DragInfo { get; }
    DragDropEffects Effects { get; set; }
    Type? DropTargetAdorner { get; set; }
    IEnumerable? TargetCollection { get; }
    UIElement VisualTarget { get; }
    int InsertIndex { get; }
    RelativeInsertPosition InsertPosition { get; }
    bool IsSameDragDropContextAsSource { get; }
}

internal sealed class DragInfo : IDragInfo
{
    public DragInfo(ItemsControl source, object data)
    {
        VisualSource = source;
        Data = data;
        SourceCollection = source.ItemsSource ?? source.Items;
    }

    public object? Data { get; }
    public UIElement VisualSource { get; }
    public IEnumerable? SourceCollection { get; }
}

internal sealed class DropInfo : IDropInfo
{
    /// <summary>
    /// Finds the item container under the mouse in the target list: the drop goes before it when
    /// the mouse is on its upper half, after it otherwise, and at the end on empty space.
    /// </summary>
    public DropInfo(ItemsControl target, DragEventArgs e, DragInfo dragInfo)
    {
        VisualTarget = target;
        DragInfo = dragInfo;
        Data = dragInfo.Data;
        TargetCollection = target.ItemsSource ?? target.Items;
        IsSameDragDropContextAsSource =
            DragDrop.GetDragDropContext(target) == DragDrop.GetDragDropContext(dragInfo.VisualSource);

        InsertIndex = target.Items.Count;
        InsertPosition = RelativeInsertPosition.AfterTargetItem;
        var hit = target.InputHitTest(e.GetPosition(target)) as DependencyObject;
        var container = hit == null ? null : ItemsControl.ContainerFromElement(target, hit) as FrameworkElement;
        if (container != null)
        {
            var index = target.ItemContainerGenerator.IndexFromContainer(container);
            if (index >= 0)
            {
                var upperHalf = e.GetPosition(container).Y < container.ActualHeight / 2;
                InsertIndex = upperHalf ? index : index + 1;
                InsertPosition = upperHalf ? RelativeInsertPosition.BeforeTargetItem : RelativeInsertPosition.AfterTargetItem;
            }
        }
    }

    public object? Data { get; }
    public IDragInfo DragInfo { get; }
    public DragDropEffects Effects { get; set; } = DragDropEffects.None;
    public Type? DropTargetAdorner { get; set; }
    public IEnumerable? TargetCollection { get; }
    public UIElement VisualTarget { get; }
    public int InsertIndex { get; }
    public RelativeInsertPosition InsertPosition { get; }
    public bool IsSameDragDropContextAsSource { get; }
}
