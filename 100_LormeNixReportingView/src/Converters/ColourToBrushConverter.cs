/*
 * Turns colour values of three kinds into frozen WPF brushes and reuses one brush per distinct
 * colour. The static constructor seeds a shared cache with each non-null predefined
 * SolidColorBrush from Brushes, keyed by its RGBA components, so a colour matching a named brush
 * returns that same instance. Convert first turns its input into a Colour, then looks it up, or
 * creates, freezes and stores a new brush under a lock. Converting back never changes the source.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Reflection;
	using System.Windows.Media;
    using System.Windows.Data;
    using System.Collections.Generic;
    using LormeNix.Reporting.Utilities.GraphicsHelper;
    using System.Globalization;

    public class ColourToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Ordered by Colour.CompareByAllComponents and shared by all converter instances; the
        /// shown code only adds entries and never removes them.
        /// </summary>
        private static SortedDictionary<Colour, SolidColorBrush> _brushCache = new SortedDictionary<Colour, SolidColorBrush>(Colour.CompareByAllComponents);

        static ColourToBrushConverter()
        {
            PropertyInfo[] properties = typeof(Brushes).GetProperties(BindingFlags.Public | BindingFlags.Static);
            foreach (PropertyInfo propertyInfo in properties)
            {
                if (propertyInfo.PropertyType == typeof(SolidColorBrush))
                {
                    SolidColorBrush brush = propertyInfo.GetValue(null, null) as SolidColorBrush;
                    if (brush != null)
                    {
                        Colour colour = new Colour(brush.Color.R, brush.Color.G, brush.Color.B, brush.Color.A);
                        // Named brushes that share a colour, such as Aqua and Cyan, overwrite one
                        // another, so whichever property is read last stays cached.
                        _brushCache[colour] = brush;
                    }
                }
            }
        }

        #region IValueConverter Members

        /// <summary>
        /// Convert a value from (see note) <c>System.Drawing.Color, LormeNix.Reporting.Utilities.GraphicsHelper.Colour, or System.Windows.Media.Color</c> to <see cref="SolidColorBrush"/> format.
        /// </summary>
        /// <param name="value">This may be a <c>System.Drawing.Color, LormeNix.Reporting.Utilities.GraphicsHelper.Colour, or System.Windows.Media.Color</c> value that needs to be converted to <see cref="SolidColorBrush"/> format.</param>
        /// <param name="targetType">The target value being assigned the converted value.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">The culture stuff.</param>
        /// <returns>The converted value or <see cref="Brushes.Black"/> if conversion fails.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Colour clr;
            if (value != null)
            {
                if (value is System.Drawing.Color)
                {
                    System.Drawing.Color drcolour = (System.Drawing.Color)value;
                    clr = new Colour(drcolour.R, drcolour.G, drcolour.B, drcolour.A);
                }
                else if (value is System.Windows.Media.Color)
                {
                    System.Windows.Media.Color uicolour = (System.Windows.Media.Color)value;
                    clr = new Colour(uicolour.R, uicolour.G, uicolour.B, uicolour.A);
                }
                else if (value is Colour)
                {
                    clr = (Colour)value;
                }
                else
                {
                    // Any other non-null value falls back to black, which then goes through the
                    // cache like any other colour.
                    clr = Colour.Black;
                }

                // The cache is static and SortedDictionary does not support concurrent writers, so
                // lookups and inserts are serialised on the cache itself.
                lock (_brushCache)
                {
                    SolidColorBrush brush;
                    if (!_brushCache.TryGetValue(clr, out brush))
                    {
                        brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(clr.Alpha, clr.Red, clr.Green, clr.Blue));
                        // Freezing makes the brush immutable, so one cached instance can be shared
                        // by many bindings and used from any thread.
                        brush.Freeze();
                        _brushCache[clr] = brush;
                    }
                    return brush;
                }
            }

            // A null value skips the cache and returns the predefined black brush.
            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning Binding.DoNothing leaves the source untouched, so a two-way binding never
            // writes a colour back.
            return Binding.DoNothing;
        }
        #endregion
    }
}
