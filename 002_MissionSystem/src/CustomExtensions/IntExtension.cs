using System.Collections.Generic;
using System.Globalization;

namespace CustomExtensions
{
    public static class IntExtension
    {
        private static readonly NumberFormatInfo dotsFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberGroupSizes = new[] { 3 } };

        /// <summary>
        /// Keeps the value within min and max, both included.
        /// </summary>
        public static int Enclose(this int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        /// <summary>
        /// Thousands separated by dots: 1234567 gives "1.234.567".
        /// </summary>
        public static string FormatNumberWithDots(this int number)
        {
            return number.ToString("#,0", dotsFormat);
        }

        /// <summary>
        /// The largest value of a list that must not be empty.
        /// </summary>
        public static int Max(this List<int> values)
        {
            int max = values[0];
            foreach (int value in values)
            {
                if (value > max) max = value;
            }
            return max;
        }
    }
}
