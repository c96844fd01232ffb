/*
 * Key/value pair whose generated Key and Value properties notify bindings on change.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Shared.Client.Wpf.Common;

public partial class ObservablePair<T1, T2>(T1 key, T2 value) : ObservableObject
{
    [ObservableProperty] private T1 key = key;

    [ObservableProperty] private T2 value = value;
}
