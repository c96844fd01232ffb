/*
 * Window base class that merges the shared back-office theme into its resources when loaded.
 */
using System.Windows;

namespace Shared.Client.Wpf.Common;

public class BackofficeWindow : Window
{
    public BackofficeWindow()
    {
        // Deferred to Loaded, so the theme is added after construction finishes.
        Loaded += BackofficeWindow_Loaded;
    }

    private void BackofficeWindow_Loaded(object sender, RoutedEventArgs e)
    {
        Resources.MergedDictionaries.Add(new ResourceDictionary
        {
            Source = new Uri("pack://application:,,,/Shared.Wpf;component/Themes/BackofficeTheme.xaml")
        });
    }
}
