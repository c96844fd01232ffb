/*
 * Hosts a terminal view in a window that closes when the view asks to, dims to half opacity when
 * deactivated without keyboard focus inside, and scales its content to the window height. Each
 * size change lays the content grid out against a 768-unit reference height, exposes the resulting
 * uniform scale as ScaleX and ScaleY, and passes it to the shared scale manager.
 */
using System;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Client.Wpf.Views;
using Shared.DI.Infrastructure;
using Shared.Wpf.Components;
using Shared.Wpf.Managers;

namespace Shared.Client.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for TerminalWindow.xaml
    /// </summary>
    [ObservableObject]
    public partial class TerminalWindow : BaseTerminalWindow
    {
        #region Fields

        private readonly TerminalScaleManager _terminalScaleManager;

        #endregion
        #region Observable Properties

        [ObservableProperty]
        private double scaleX = 1;

        [ObservableProperty]
        private double scaleY = 1;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TerminalWindow"/> class.
        /// </summary>
        public TerminalWindow()
        {
            // Resolved before InitializeComponent, so it is already set before any size handling
            // runs.
            _terminalScaleManager = ServiceLocator.GetRequiredService<TerminalScaleManager>();

            InitializeComponent();

            // The window is its own data context, so markup bindings can reach ScaleX and ScaleY.
            DataContext = this;

            // The weak subscription keeps the view from holding this window alive.
            WeakEventManager<TerminalView, EventArgs>.AddHandler(terminalView, nameof(TerminalView.RequestClose), TerminalView_RequestClose);
            Activated += BaseTerminalWindow_Activated;
            Deactivated += BaseTerminalWindow_Deactivated;
        }

        #endregion

        #region Methods

        private void BaseTerminalWindow_Deactivated(object? sender, EventArgs e)
        {
            if (!IsKeyboardFocusWithin)
            {
                Opacity = 0.5;
            }
        }

        private void BaseTerminalWindow_Activated(object? sender, EventArgs e)
        {
            Opacity = 1;
        }

        private void TerminalView_RequestClose(object? sender, EventArgs e)
        {
            Close();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustScaling();
        }

        private void AdjustScaling()
        {
            var initialHeight = 768d;

            var currentHeight = RootGrid.ActualHeight;
            var currentWidth = RootGrid.ActualWidth;

            var scaleValue = currentHeight / initialHeight;

            // At 600 high the scale is about 0.78, so the grid fills the window unscaled. At 2048
            // by 1536 the scale is 2, so the grid becomes 1024 by 768, doubled.
            if (scaleValue < 1)
            {
                ContentGrid.Width = RootGrid.ActualWidth;
                ContentGrid.Height = RootGrid.ActualHeight;
                ScaleX = 1;
                ScaleY = 1;
            }
            else
            {
                ContentGrid.Width = currentWidth / scaleValue;
                ContentGrid.Height = initialHeight;
                ScaleX = scaleValue;
                ScaleY = scaleValue;
            }

            _terminalScaleManager.UpdateScale(ScaleX, ScaleY);
        }

        #endregion
    }
}
