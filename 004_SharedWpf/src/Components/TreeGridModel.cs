using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Shared.Wpf.Components
{
    /// <summary>
    /// One node of a TreeDataGrid: the wrapped data item and its child nodes, which show in the grid
    /// while the node is expanded.
    /// </summary>
    public partial class TreeGridElement : ObservableObject
    {
        private TreeGridModel? _model;

        public TreeGridElement()
        {
            Children.CollectionChanged += Children_CollectionChanged;
        }

        public object? DataItem { get; set; }

        public ObservableCollection<TreeGridElement> Children { get; } = new();

        public TreeGridElement? Parent { get; private set; }

        /// <summary>
        /// Depth in the tree; root nodes are level 0.
        /// </summary>
        public int Level => Parent == null ? 0 : Parent.Level + 1;

        public bool HasChildren => Children.Count > 0;

        [ObservableProperty]
        private bool isExpanded;

        internal TreeGridModel? Model
        {
            get => Parent != null ? Parent.Model : _model;
            set => _model = value;
        }

        /// <summary>
        /// The descendants that show in the grid below this node, in display order.
        /// </summary>
        internal IEnumerable<TreeGridElement> VisibleDescendants()
        {
            if (!IsExpanded) yield break;
            foreach (var child in Children)
            {
                yield return child;
                foreach (var descendant in child.VisibleDescendants())
                    yield return descendant;
            }
        }

        partial void OnIsExpandedChanged(bool value) => RefreshFlatDescendants();

        private void Children_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The rows of the old children are removed while their Parent still places them below
            // this node; then the new children are linked and shown.
            RefreshFlatDescendants(removeOnly: true);
            if (e.OldItems != null)
                foreach (TreeGridElement old in e.OldItems) old.Parent = null;
            foreach (var child in Children) child.Parent = this;
            RefreshFlatDescendants();
            OnPropertyChanged(nameof(HasChildren));
        }

        /// <summary>
        /// Replaces the rows below this node in the model's flat list with its visible descendants.
        /// </summary>
        private void RefreshFlatDescendants(bool removeOnly = false)
        {
            var flat = Model?.FlatModel;
            int index = flat?.IndexOf(this) ?? -1;
            if (index < 0) return;

            while (index + 1 < flat!.Count && flat[index + 1].Level > Level)
                flat.RemoveAt(index + 1);
            if (removeOnly) return;

            foreach (var descendant in VisibleDescendants())
                flat.Insert(++index, descendant);
        }
    }

    /// <summary>
    /// The root nodes of a TreeDataGrid; FlatModel holds the rows the grid shows: every root and,
    /// under each expanded node, its children.
    /// </summary>
    public class TreeGridModel : Collection<TreeGridElement>
    {
        public ObservableCollection<TreeGridElement> FlatModel { get; } = new();

        protected override void InsertItem(int index, TreeGridElement item)
        {
            // A root goes in the flat list before the root that now follows it, or at the end.
            int flatIndex = index < Count ? FlatModel.IndexOf(this[index]) : FlatModel.Count;
            base.InsertItem(index, item);
            item.Model = this;
            FlatModel.Insert(flatIndex, item);
            foreach (var descendant in item.VisibleDescendants())
                FlatModel.Insert(++flatIndex, descendant);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            foreach (var row in item.VisibleDescendants().Prepend(item).ToList())
                FlatModel.Remove(row);
            item.Model = null;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, TreeGridElement item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.Model = null;
            FlatModel.Clear();
            base.ClearItems();
        }
    }
}
