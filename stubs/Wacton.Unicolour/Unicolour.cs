// Stand-in for the Wacton.Unicolour package (not served here): a colour built from RGB (0-255) or HSL
// (hue in degrees, saturation and lightness 0-1), read back as either, which Shared.Wpf's
// DarkenColorConverter uses.
using System;

namespace Wacton.Unicolour
{
    internal enum ColourSpace
    {
        Rgb255,
        Hsl,
    }

    internal class Unicolour
    {
        public Unicolour(ColourSpace colourSpace, double first, double second, double third)
        {
            if (colourSpace == ColourSpace.Rgb255)
            {
                Rgb = new Rgb(first / 255.0, second / 255.0, third / 255.0);
                Hsl = Hsl.FromRgb(Rgb);
            }
            else
            {
                Hsl = new Hsl(first, second, third);
                Rgb = Hsl.ToRgb();
            }
        }

        public Rgb Rgb { get; }

        public Hsl Hsl { get; }
    }

    internal class Rgb
    {
        public Rgb(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }

        public Rgb255 Byte255 => new(ToByte(R), ToByte(G), ToByte(B));

        private static int ToByte(double value) => (int)Math.Round(Math.Clamp(value, 0, 1) * 255);
    }

    internal record Rgb255(int R, int G, int B);

    internal class Hsl
    {
        public Hsl(double h, double s, double l)
        {
            H = h;
            S = s;
            L = l;
        }

        public double H { get; }
        public double S { get; }
        public double L { get; }

        internal static Hsl FromRgb(Rgb rgb)
        {
            double max = Math.Max(rgb.R, Math.Max(rgb.G, rgb.B));
            double min = Math.Min(rgb.R, Math.Min(rgb.G, rgb.B));
            double l = (max + min) / 2;
            double delta = max - min;
            if (delta == 0)
            {
                return new Hsl(0, 0, l);
            }

            double s = delta / (1 - Math.Abs(2 * l - 1));
            double h;
            if (max == rgb.R) h = (rgb.G - rgb.B) / delta % 6;
            else if (max == rgb.G) h = (rgb.B - rgb.R) / delta + 2;
            else h = (rgb.R - rgb.G) / delta + 4;
            h *= 60;
            if (h < 0) h += 360;
            return new Hsl(h, s, l);
        }

        internal Rgb ToRgb()
        {
            double c = (1 - Math.Abs(2 * L - 1)) * S;
            double hue = (H % 360 + 360) % 360 / 60;
            double x = c * (1 - Math.Abs(hue % 2 - 1));
            double m = L - c / 2;
            (double r, double g, double b) = hue switch
            {
                < 1 => (c, x, 0d),
                < 2 => (x, c, 0d),
                < 3 => (0d, c, x),
                < 4 => (0d, x, c),
                < 5 => (x, 0d, c),
                _ => (c, 0d, x),
            };
            return new Rgb(r + m, g + m, b + m);
        }
    }
}
