/*
 * Shows a hierarchical source as DataGrid rows. Each item, and recursively each child found
 * through the property named by ChildPropertyName, is wrapped in a TreeGridElement, and the roots
 * go to a TreeGridModel whose FlatModel is the grid's ItemsSource. Setting HierarchicalItemsSource
 * rebuilds the whole tree and, for observable sources, subscribes to collection changes. Appends
 * and removals then go to the model one by one, while inserts, replaces and moves rebuild it.
 * TreeDataGridRow unwraps each element so that a row's Item is the original data object.
 */
using Shared.Wpf.Common;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Shared.Wpf.Components
{
    public class TreeDataGrid : DataGrid
    {
        /// <summary>
        /// Read only when elements are created, so a change affects elements built afterwards, not
        /// those already in the model.
        /// </summary>
        public static readonly DependencyProperty AutoExpandProperty;
        public bool AutoExpand
        {
            get => (bool)GetValue(AutoExpandProperty);
            set => SetValue(AutoExpandProperty, value);
        }
        public static readonly DependencyProperty HierarchicalItemsSourceProperty;
        public IEnumerable HierarchicalItemsSource
        {
            get => (IEnumerable)GetValue(HierarchicalItemsSourceProperty);
            set => SetValue(HierarchicalItemsSourceProperty, value);
        }
        /// <summary>
        /// Names a property that is looked up by reflection on each item's runtime type; when
        /// empty, every item becomes a leaf. It has no change callback, so a new value takes effect
        /// only at the next rebuild.
        /// </summary>
        public static readonly DependencyProperty ChildPropertyNameProperty;
        public string ChildPropertyName
        {
            get => (string)GetValue(ChildPropertyNameProperty);
            set => SetValue(ChildPropertyNameProperty, value);
        }

        static TreeDataGrid()
        {
            AutoExpandProperty =
                DependencyProperty.Register
                    (nameof(AutoExpand),
                     typeof(bool),
                     typeof(TreeDataGrid),
                     new PropertyMetadata(false));

            // Every assignment, including null, goes through the callback that rewires collection
            // events and rebuilds the tree.
            HierarchicalItemsSourceProperty =
                DependencyProperty.Register
                    (nameof(HierarchicalItemsSource),
                     typeof(IEnumerable),
                     typeof(TreeDataGrid),
                     new PropertyMetadata(null, OnHierarchicalItemsSourceChanged));

            ChildPropertyNameProperty =
                DependencyProperty.Register
                    (nameof(ChildPropertyName),
                     typeof(string),
                     typeof(TreeDataGrid),
                     new PropertyMetadata(string.Empty));

            DefaultStyleKeyProperty.OverrideMetadata
                (typeof(TreeDataGrid),
                 new FrameworkPropertyMetadata(typeof(TreeDataGrid)));
        }

        /// <summary>
        /// Owns the wrapped elements. Its FlatModel is bound as ItemsSource once, in the
        /// constructor, so replacing this field would leave the grid showing the old list.
        /// </summary>
        private TreeGridModel _treeGridModel = new();

        public TreeDataGrid()
        {
            // The grid only displays data: editing, adding rows and column sorting are turned off,
            // so rows keep the order the model produces.
            CanUserAddRows = false;
            IsReadOnly = true;
            CanUserSortColumns = false;
            SelectionMode = DataGridSelectionMode.Single;
            SelectionUnit = DataGridSelectionUnit.FullRow;
            ItemsSource = _treeGridModel.FlatModel;
        }

        private static void OnHierarchicalItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as TreeDataGrid;
            if (grid == null) return;

            // Unsubscribe from old collection events (if any)
            if (e.OldValue is INotifyCollectionChanged oldCollection)
            {
                // Detaching from the old collection stops its later changes from reaching this
                // grid's model.
                oldCollection.CollectionChanged -= grid.HierarchicalItemsSource_CollectionChanged;
            }
            // Subscribe to new collection events (if applicable)
            if (e.NewValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += grid.HierarchicalItemsSource_CollectionChanged;
            }

            grid.RefreshTree();
        }

        private void HierarchicalItemsSource_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // An insert before the end forces a full rebuild. For example, a source of 5
                    // items after adding 1 at index 2 gives 2 + 1 < 5, so the tree is rebuilt.
                    // Adding at index 4 gives 4 + 1 = 5, which is not less, so the item is
                    // appended. A sender that is not an IList, or an index of -1, also takes the
                    // append path.
                    if (sender is IList sourceList && e.NewItems != null && e.NewStartingIndex >= 0
                        && e.NewStartingIndex + e.NewItems.Count < sourceList.Count)
                    {
                        RefreshTree();
                        break;
                    }
                    if (e.NewItems != null)
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            // Convert or add the new item
                            var newTreeElement = CreateTreeGridElement(newItem);
                            // Items appended at the end are added through the model; an insert
                            // elsewhere rebuilds the tree.
                            _treeGridModel.Add(newTreeElement);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            // Find the element in the grid model that corresponds to this data item
                            var elementToRemove = FindElementByDataItem(_treeGridModel, oldItem);
                            // Old items with no matching element are skipped, and for each old
                            // item only the first match is removed.
                            if (elementToRemove != null)
                            {
                                _treeGridModel.Remove(elementToRemove);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    RefreshTree();
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears the model without reading the source again; Replace and Move
                    // rebuild the tree from the source.
                    _treeGridModel.Clear();
                    break;
            }
        }

        /// <summary>
        /// Returns the first element that either is the item itself or has a DataItem equal to it
        /// by Equals, and returns null when nothing matches. The item itself can match because
        /// sources may hold TreeGridElement objects, which CreateTreeGridElement reuses.
        /// </summary>
        private TreeGridElement? FindElementByDataItem(IEnumerable<TreeGridElement> collection, object dataItem)
        {
            foreach (var element in collection)
            {
                if (ReferenceEquals(element, dataItem) || Equals(element.DataItem, dataItem))
                {
                    return element;
                }
            }
            return null;
        }


        /// <summary>
        /// Clears before checking the source, so setting the source to null leaves an empty grid;
        /// roots are re-added in source order.
        /// </summary>
        private void RefreshTree()
        {
            // Clear the existing flat model
            _treeGridModel.Clear();

            // If there's no data bound, nothing to do
            if (HierarchicalItemsSource == null) return;

            // Rebuild from HierarchicalItemsSource
            foreach (var rootItem in HierarchicalItemsSource)
            {
                var rootElement = CreateTreeGridElement(rootItem);
                _treeGridModel.Add(rootElement);
            }
        }

        /// <summary>
        /// Recursively creates TreeGridElement from your raw data items. 
        /// Relies on ChildPropertyName for nested children.
        /// </summary>
        private TreeGridElement CreateTreeGridElement(object item)
        {
            // If it's already a TreeGridElement, just reuse it directly
            if (item is TreeGridElement element)
            {
                // A reused element keeps its own children and expansion state, and
                // ChildPropertyName and AutoExpand are not applied to it.
                return element;
            }

            // Otherwise, wrap it in a new TreeGridElement
            var treeElement = new TreeGridElement
            {
                DataItem = item
            };

            if (!string.IsNullOrEmpty(ChildPropertyName))
            {
                // A missing property, or a value that is not enumerable, leaves the element as a
                // leaf.
                var childProperty = item.GetType().GetProperty(ChildPropertyName);
                if (childProperty != null)
                {
                    if (childProperty.GetValue(item) is IEnumerable childCollection)
                    {
                        bool hasChildren = false;
                        foreach (var child in childCollection)
                        {
                            hasChildren = true;
                            var childElement = CreateTreeGridElement(child);
                            treeElement.Children.Add(childElement);
                        }

                        // Only elements with at least one child are expanded, so an empty child
                        // collection stays collapsed.
                        if (this.AutoExpand && hasChildren)
                        {
                            treeElement.IsExpanded = true;
                        }
                    }
                }
            }

            return treeElement;
        }
    }




    /// <summary>
    /// Custom DataGridRow that unwraps a TreeGridElement item
    /// to its data item and keeps the element for the row.
    /// </summary>
    public class TreeDataGridRow : DataGridRow
    {
        public TreeGridElement? TreeElement { get; set; }

        /// <summary>
        /// Rows receive TreeGridElement items from FlatModel. The row's Item is swapped for the
        /// wrapped data object so that column bindings resolve against it, while TreeElement keeps
        /// the wrapper. Items that are not elements pass through unchanged.
        /// </summary>
        protected override void OnItemChanged(object oldItem, object newItem)
        {
            if (newItem is TreeGridElement treeGridElement)
            {
                TreeElement = treeGridElement;
                newItem = treeGridElement.DataItem;
                Item = newItem;
            }

            base.OnItemChanged(oldItem, newItem);
        }
    }




}
