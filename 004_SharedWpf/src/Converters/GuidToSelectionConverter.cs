/*
 * Maps a Guid to a checked state by looking it up in a dictionary passed as the converter
 * parameter, rather than in a bound value. On the way back, it writes the state into that same
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Shared.Wpf.Converters
{
    public class GuidToSelectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid id && parameter is Dictionary<Guid, bool> selectedItemsDict)
            {
                // An id missing from the dictionary reads as false, as does a missing or mistyped
                // parameter.
                return selectedItemsDict.ContainsKey(id) && selectedItemsDict[id];
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool bValue && parameter is Dictionary<Guid, bool> selectedItemsDict && targetType == typeof(bool))
            {
                var id = (Guid)value;
                // Only ids that are already keys are updated; new ids are never added, and the
                // method then returns false.
                if (selectedItemsDict.ContainsKey(id))
                {
                    selectedItemsDict[id] = bValue;  // Update the value in the dictionary
                    return true;
                }
            }
            return false;
        }
    }
}
