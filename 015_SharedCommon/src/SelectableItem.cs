using CommunityToolkit.Mvvm.ComponentModel;

namespace Shared.Common;

/// <summary>
/// An item shown in a list with a check box; IsSelected raises PropertyChanged.
/// </summary>
public partial class SelectableItem<T> : ObservableObject
{
    public T Item { get; }

    [ObservableProperty]
    private bool isSelected;

    public SelectableItem(T item, bool isSelected)
    {
        Item = item;
        this.isSelected = isSelected;
    }
}
