/*
 * Hides the placeholder text of a standard DatePicker. Once the control has loaded and its
 * templates are applied, it finds the inner DatePickerTextBox, looks up its PART_Watermark part
 * and blanks its content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Shared.Wpf.Components
{
    public class DatePicker2 : DatePicker
    {
        public DatePicker2()
        {
            // The handler runs on every Loaded event, so the watermark is blanked again whenever
            // the control reloads.
            Loaded += (sender, args) =>
            {
                // Searches the visual tree depth-first; once loaded, the templates have been applied.
                var datePickerTextBox = GetChildOfType<DatePickerTextBox>(this);

                if (datePickerTextBox != null)
                {
                    // Both the text box and the watermark part may be missing from a custom
                    // template; either case is skipped without error.
                    var watermarkControl =
                        datePickerTextBox.Template.FindName("PART_Watermark", datePickerTextBox) as ContentControl;
                    if (watermarkControl != null)
                    {
                        watermarkControl.Content = string.Empty;
                    }
                }
            };
        }

        public T? GetChildOfType<T>(DependencyObject depObj)
            where T : DependencyObject
        {
            // Visits children in order and checks each child before searching below it. It returns
            // the first match, or null when the subtree has none.
            if (depObj == null) return null;

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);

                var result = (child as T) ?? GetChildOfType<T>(child);
                if (result != null) return result;
            }
            return null;
        }
    }
}
