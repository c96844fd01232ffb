/*
 * Describes, as data for XAML, a column that a DataGrid can show across a full row. Each entry
 * holds the name of a property, a value, a column index and a template, and the collection class
 * lets several entries be declared together in markup. Because the entries are dependency objects,
 * each field can be set by data binding as well as directly.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace Shared.Wpf.Components
{
    public class DataGridFullRowColumn : DependencyObject
    {
        /// <summary>
        /// Holds a property name as a string; this type only stores it.
        /// </summary>
        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register(nameof(Property), typeof(string), typeof(DataGridFullRowColumn));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(DataGridFullRowColumn));

        /// <summary>
        /// Defaults to -1 when unset; the index range is not checked here.
        /// </summary>
        public static readonly DependencyProperty ColumnIndexProperty =
            DependencyProperty.Register(nameof(ColumnIndex), typeof(int), typeof(DataGridFullRowColumn), new PropertyMetadata(-1));

        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.Register(nameof(Template), typeof(System.Windows.DataTemplate), typeof(DataGridFullRowColumn));

        public string Property
        {
            get => (string)GetValue(PropertyProperty);
            set => SetValue(PropertyProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int ColumnIndex
        {
            get => (int)GetValue(ColumnIndexProperty);
            set => SetValue(ColumnIndexProperty, value);
        }

        public System.Windows.DataTemplate Template
        {
            get => (System.Windows.DataTemplate)GetValue(TemplateProperty);
            set => SetValue(TemplateProperty, value);
        }
    }

    /// <summary>
    /// A named, non-generic subclass, so that the collection can be written as a XAML element.
    /// </summary>
    public class DataGridFullRowColumnCollection : Collection<DataGridFullRowColumn> { }
}
