/*
 * Converts between a Color and an integer that packs red in the lowest byte, green in the next and
 * blue in the third; alpha is dropped on encoding and set to 255 on decoding.
 */
using System;
using System.Drawing;

namespace GllFormat
{
    public class ColorCodec
    {
        public static Color ToColor(int value)
        {
            if (value >= 256 * 256 * 256 || value < 0)
                throw new ArgumentOutOfRangeException();
            // Example: 1193046 (0x123456) gives red 0x56, green 0x34 and blue 0x12.
            int red = value % 256;
            int green = ((value - red) / 256) % 256;
            int blue = (((value - red) / 256) - green) / 256 % 256;
            return Color.FromArgb(255, red, green, blue);
        }
        public static int ToInteger(Color color)
        {
            return color.R + color.G * 256 + color.B * 256 * 256;
        }
    }
}
