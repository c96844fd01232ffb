using Shared.DI.Infrastructure;
using Shared.Wpf.Enums;
using Shared.Wpf.Managers;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Shared.Wpf.Components
{
    /// <summary>
    /// Dialog that scales its content by the factors from TerminalScaleManager and enlarges the
    /// window to match, staying invisible until that is done.
    /// </summary>
    public class TerminalDialog : BaseTerminalWindow
    {
        private readonly TerminalScaleManager _terminalScaleManager;
        private Grid _rootGrid = null!;
        private Grid _contentGrid = null!;
        private double _originalWidth = 0;
        private double _originalHeight = 0;
        private double _scaleX = 1;
        private double _scaleY = 1;

        static TerminalDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TerminalDialog), new FrameworkPropertyMetadata(typeof(TerminalDialog)));
        }

        public TerminalDialog()
        {
            _terminalScaleManager = ServiceLocator.GetRequiredService<TerminalScaleManager>();
            var scaleX = _terminalScaleManager.ScaleX;
            var scaleY = _terminalScaleManager.ScaleY;
            // The factors are read once here; the dialog keeps these values for its whole life.
            _scaleX = scaleX;
            _scaleY = scaleY;

            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Starts fully transparent so the unscaled first layout is never seen; ContentRendered
            // sets Opacity to 1.
            Opacity = 0;

            Loaded += TerminalDialog_Loaded;
            ContentRendered += TerminalDialog_ContentRendered;
            Activated += BaseTerminalWindow_Activated;
            Deactivated += BaseTerminalWindow_Deactivated;
        }

        private void TerminalDialog_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var rootGrid = GetTemplateChild("RootGrid") as Grid;
            var contentGrid = GetTemplateChild("ContentGrid") as Grid;

            // Apply scale transform to the content grid
            var contentScaleTransform = GetTemplateChild("ContentScaleTransform") as ScaleTransform;
            // The template must contain a ScaleTransform named ContentScaleTransform, otherwise
            // this throws.
            contentScaleTransform!.ScaleX = _scaleX;
            contentScaleTransform!.ScaleY = _scaleY;

            _rootGrid = rootGrid!;
            _contentGrid = contentGrid!;
        }

        private void TerminalDialog_ContentRendered(object? sender, EventArgs e)
        {
            // Get the original logical sizes
            _originalWidth = ActualWidth;
            // Measured after the first render, while SizeToContent still sized the window to its
            // content.
            _originalHeight = ActualHeight;

            // Switch to manual sizing mode
            SizeToContent = SizeToContent.Manual;

            // Apply the original logical sizes scaled by the scales
            // This ensures the root grid is properly sized to contain our scaled transform
            Width = _originalWidth * _scaleX;
            // With a 400 x 300 window and scale 1.5 the window becomes 600 x 450.
            Height = _originalHeight * _scaleY;

            // Adjust position to account for the change in size
            Left -= (Width - _originalWidth) / 2;
            // Moves the window by half the growth to keep it centred: 600 - 400 = 200, so Left
            // shifts 100 to the left.
            Top -= (Height - _originalHeight) / 2;

            // Set the content grid size to the original logical size
            UpdateLayout();
            _contentGrid.Width = _rootGrid.ActualWidth / _scaleX;
            // Dividing by the scale makes the transformed content fill the root grid: 600 / 1.5 =
            // 400 logical units.
            _contentGrid.Height = _rootGrid.ActualHeight / _scaleY;

            // Make the window visible now that we've applied scaling
            Opacity = 1;

        }


        /// <summary>
        /// Handles the deactivation of the terminal window.
        /// Reduces the opacity of the window if it does not have keyboard focus.
        /// </summary>
        private void BaseTerminalWindow_Deactivated(object? sender, EventArgs e)
        {
            // If the window was deactivated in favour of another application (not just focus change within same window)
            if (!IsKeyboardFocusWithin)
            {
                // This value must match the 0.5 that the Activated handler checks for.
                Opacity = 0.5; // Make semi-transparent to indicate inactive state
            }
        }

        /// <summary>
        /// Handles the activation of the terminal window.
        /// Restores the opacity of the window to full visibility.
        /// </summary>
        private void BaseTerminalWindow_Activated(object? sender, EventArgs e)
        {
            // Restore full opacity when window is activated
            if (Opacity == 0.5)
            {
                // Only the inactive value 0.5 is restored, so activation before ContentRendered
                // leaves the initial 0 opacity alone.
                Opacity = 1;
            }
        }





    }
}
