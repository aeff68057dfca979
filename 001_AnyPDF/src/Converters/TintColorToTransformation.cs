/*
 * Converts a Xamarin.Forms Color into a one-item list holding an FFImageLoading tint
 * transformation, ready to bind into a CachedImage's transformations; anything that is not a Color
 * gives null, and converting back throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace AnyPDF.Converters
{
    /// <summary>
    /// Turns a colour into the solid tint transformation a CachedImage applies to its icon.
    /// </summary>
    public class TintColorToTransformation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color color))
                return null;

            // Color channels run from 0 to 1 and are scaled to 0–255, then truncated: a channel of
            // 0.5 becomes 127.
            return new List<ITransformation>
            {
                new TintTransformation((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255)) { EnableSolidColor = true }
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
