/*
 * Declares a static generic helper that takes an observable collection, a list and a selected
 * item.
 */
using System.Collections.ObjectModel;

namespace Shared.Client.Wpf.Helper;

public static class OptionHelper
{
    public static void UpdateObservableCollection<T>(ObservableCollection<T> observableCollection, List<T> list, T selected)
    {
    }
}
