/*
 * Changes how a DataGrid row lays out its cells so that one chosen cell spans the whole row while
 * the others are squeezed to zero width. Other code sets the two public fields; when they do not
 * name a valid cell, the standard DataGrid layout is used.
 */
using System.Windows;
using System.Windows.Controls;

namespace Shared.Wpf.Components
{
    internal class CustomDataGridCellsPanel : DataGridCellsPanel
    {
        public bool IsFullRow = false;
        /// <summary>
        /// -1 means no cell is chosen, which keeps the default layout even when IsFullRow is true.
        /// </summary>
        public int FullRowColumnIndex = -1;
        public CustomDataGridCellsPanel() { }
        static CustomDataGridCellsPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomDataGridCellsPanel), new FrameworkPropertyMetadata(typeof(CustomDataGridCellsPanel)));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (!IsFullRow || FullRowColumnIndex < 0 || FullRowColumnIndex >= InternalChildren.Count)
            {
                return base.ArrangeOverride(finalSize);
            }

            // Arrange cells
            var index = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (index == FullRowColumnIndex)
                {
                    child.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
                }
                else
                {
                    // The other cells are still arranged, at zero width. Example: with three
                    // cells, a FullRowColumnIndex of 1 and a width of 300, cell 1 spans 0 to 300
                    // and cells 0 and 2 get no width.
                    child.Arrange(new Rect(0, 0, 0, finalSize.Height));
                }
                index++;
            }

            return finalSize;
        }
    }
}
