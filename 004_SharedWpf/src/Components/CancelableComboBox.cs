/*
 * Lets a combo box veto a selection change. It hides the inherited SelectedItem behind a two-way
 * dependency property and asks the AllowSelectionChange delegate, with the old and new items,
 * whether to accept each user change. A change callback copies accepted values down to the base
 * Selector.SelectedItem. Coercion reuses Selector's own private coercion through reflection.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Shared.Wpf.Components
{
    public class CancelableComboBox : ComboBox
    {
        public static readonly DependencyProperty AllowSelectionChangeProperty =
            DependencyProperty.Register(
                nameof(AllowSelectionChange), typeof(Func<object, object, bool>), typeof(CancelableComboBox), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem), typeof(object), typeof(CancelableComboBox), new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedItemChanged,
                    CoerceSelectedItem));

        static CancelableComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CancelableComboBox), new FrameworkPropertyMetadata(typeof(CancelableComboBox)));
        }

        /// <summary>
        /// Receives the current item and the proposed item and returns false to keep the current
        /// one; when null, every change is accepted.
        /// </summary>
        public Func<object, object, bool> AllowSelectionChange
        {
            get => (Func<object, object, bool>)GetValue(AllowSelectionChangeProperty);
            set => SetValue(AllowSelectionChangeProperty, value);
        }

        public new object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Selector)(CancelableComboBox)d).SelectedItem = e.NewValue;
        }

        private static object? CoerceSelectedItem(DependencyObject d, object? value)
        {
            // Looks up the base class's non-public static coercion method by name; if it cannot be
            // found, the value passes through uncoerced.
            var method = typeof(Selector)
                .GetMethod("CoerceSelectedItem", BindingFlags.NonPublic | BindingFlags.Static);

            if (method == null)
                return value;

            return method.Invoke(null, [d, value]);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            var oldValue = SelectedItem;
            var newValue = e.AddedItems.Count > 0 ? e.AddedItems[0] : null;

            // Reference comparison. It lets the nested event raised by a reverted selection, whose
            // added item equals the current SelectedItem, pass straight through.
            if (newValue == SelectedItem)
            {
                base.OnSelectionChanged(e);
                return;
            }

            var assumeNewValue = true;

            if (AllowSelectionChange is not null)
            {
                assumeNewValue = AllowSelectionChange.Invoke(oldValue, newValue);
            }

            if (assumeNewValue)
            {
                // Setting the hiding property raises OnSelectedItemChanged, which updates the base
                // selection and any two-way binding.
                SelectedItem = newValue;
            }
            else
            {
                // This implicitly reverts the change
                base.SelectedItem = oldValue;
            }

            base.OnSelectionChanged(e);
        }
    }
}
