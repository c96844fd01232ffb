/*
 * Dims an image to half opacity while it is disabled and restores full opacity when it is enabled
 * again. The static constructor re-registers the inherited IsEnabled and Source metadata with a
 * shared callback, so a change to either property re-runs the opacity check.
 */
using System.Windows;
using System.Windows.Controls;

namespace Shared.Wpf.Components
{
    public class AutoDisableImage : Image
    {
        static AutoDisableImage()
        {
            IsEnabledProperty.OverrideMetadata(typeof(AutoDisableImage), new FrameworkPropertyMetadata(true, OnAutoDisableImagePropertyChanged));
            SourceProperty.OverrideMetadata(typeof(AutoDisableImage), new FrameworkPropertyMetadata(null, OnAutoDisableImagePropertyChanged));
        }

        private static void OnAutoDisableImagePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            if (source is AutoDisableImage image)
            {
                image.UpdateImage();
            }
        }

        protected void UpdateImage()
        {
            // With no Source the opacity is left as it was, so a later Source assignment is what
            // applies the enabled or disabled look.
            if (Source is not null)
            {
                if (IsEnabled)
                {
                    Opacity = 1.0;
                }
                else
                {
                    Opacity = 0.5;
                }
            }
        }
    }
}
