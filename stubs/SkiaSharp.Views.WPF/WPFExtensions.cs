// Stand-in for SkiaSharp.Views.WPF.WPFExtensions of the SkiaSharp.Views.WPF package (not served here): the
// WPF colour to SKColor conversion.
namespace SkiaSharp.Views.WPF
{
    public static class WPFExtensions
    {
        public static SKColor ToSKColor(this System.Windows.Media.Color color) =>
            new SKColor(color.R, color.G, color.B, color.A);
    }
}
