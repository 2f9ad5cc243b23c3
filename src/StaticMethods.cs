using System;
using System.Drawing;

namespace DRARORO
{
    /// <summary>
    /// Small maths and colour helpers shared by the editors and the value classes.
    /// </summary>
    public static class StaticMethods
    {
        /// <summary>
        /// A colour from hue in sixths of the colour wheel (0..6: red, yellow, green, cyan, blue, magenta, red),
        /// saturation and value 0..1, and alpha 0..255.
        /// </summary>
        public static Color GetRGBFromHSV(float h, float s, float v, int a)
        {
            h = ((h % 6.0f) + 6.0f) % 6.0f;
            int sector = Math.Min((int)h, 5);
            float f = h - sector;
            float p = v * (1.0f - s);
            float q = v * (1.0f - s * f);
            float t = v * (1.0f - s * (1.0f - f));
            float r, g, b;
            switch (sector)
            {
                case 0: r = v; g = t; b = p; break;
                case 1: r = q; g = v; b = p; break;
                case 2: r = p; g = v; b = t; break;
                case 3: r = p; g = q; b = v; break;
                case 4: r = t; g = p; b = v; break;
                default: r = v; g = p; b = q; break;
            }
            return Color.FromArgb(Clamp(a), Clamp((int)Math.Round(r * 255.0f)), Clamp((int)Math.Round(g * 255.0f)), Clamp((int)Math.Round(b * 255.0f)));
        }

        /// <summary>
        /// The reverse of GetRGBFromHSV: hue in sixths of the colour wheel (0..6), saturation and value 0..1.
        /// </summary>
        public static void GetHSVFromRGB(Color c, out float h, out float s, out float v)
        {
            h = c.GetHue() / 60f;
            v = Math.Max(c.R, Math.Max(c.G, c.B)) / 255f;
            s = v == 0 ? 0 : 1 - Math.Min(c.R, Math.Min(c.G, c.B)) / 255f / v;
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(255, value));
        }

        public static bool FloatEqual(float a, float b, float epsilon)
        {
            return Math.Abs(a - b) <= epsilon;
        }

        public static float DegreesToRadians(float degrees)
        {
            return degrees * (float)Math.PI / 180.0f;
        }

        public static float RadiansToDegrees(float radians)
        {
            return radians * 180.0f / (float)Math.PI;
        }
    }
}
