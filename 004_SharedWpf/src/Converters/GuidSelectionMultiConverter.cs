/*
 * Shows whether a Guid is marked as selected in a dictionary that is bound as the second value. On
 * the way back, it passes the checkbox state only to the dictionary slot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Wpf.Converters
{
    public class GuidSelectionMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least two values. The result is true only when the id is a key whose
            // value is true, so a missing key reads as unselected.
            if (values[0] is Guid id && values[1] is IDictionary<Guid, bool> dictionary)
            {
                return dictionary.ContainsKey(id) && dictionary[id];
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The Guid slot always gets DoNothing, so its source is never written. The boolean
            // goes to the second slot only when the target types match exactly.
            if (value is bool isChecked && targetTypes.Length == 2 && targetTypes[0] == typeof(Guid) && targetTypes[1] == typeof(IDictionary<Guid, bool>))
            {
                return [Binding.DoNothing, isChecked];
            }
            return [Binding.DoNothing, Binding.DoNothing];
        }
    }
}
