/*
 * Gives every window derived from this class the shared industry theme and its background brush.
 * The theme dictionary is merged in the constructor and checked again when Initialized fires. The
 * Source check keeps repeated calls from merging the theme a second time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Shared.Wpf.Components
{
    public class BaseTerminalWindow : Window
    {
        private static readonly Uri ThemeUri = new("pack://application:,,,/Shared.Wpf;component/Themes/IndustryTheme.xaml");

        public BaseTerminalWindow()
        {
            AddThemeResourceDictionaryIfMissing();
            // Runs the check again once initialization completes, so the theme is present even if
            // Resources changed after the constructor ran.
            Initialized += (_, __) => AddThemeResourceDictionaryIfMissing();
        }

        private void AddThemeResourceDictionaryIfMissing()
        {
            if (!Resources.MergedDictionaries.Any(rd => rd.Source != null && rd.Source.Equals(ThemeUri)))
            {
                Resources.MergedDictionaries.Add(new ResourceDictionary { Source = ThemeUri });
            }
            // A BackgroundBrush key becomes the window background; without one, the Background is
            // left unchanged.
            if (Resources.Contains("BackgroundBrush"))
            {
                Background = (Brush)Resources["BackgroundBrush"];
            }
        }
    }
}
