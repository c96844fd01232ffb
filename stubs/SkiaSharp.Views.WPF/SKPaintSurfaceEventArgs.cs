// Stand-in for SkiaSharp.Views.Desktop.SKPaintSurfaceEventArgs of the SkiaSharp.Views.WPF package (not served
// here): the surface to draw on and its image info, handed to SKElement.PaintSurface handlers.
using System;

namespace SkiaSharp.Views.Desktop
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
