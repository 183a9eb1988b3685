namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    using LormeNix.Reporting.ReportEngine.DataCollation;

    #endregion Using Directives

    #region Class DataSortToGeometryConverter

    /// <summary>
    /// The converter to convert DataSortOrder to Geometry.
    /// </summary>
    public class DataSortToGeometryConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Convert the DataSortOrder to Geometry values.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a DataSortOrder makes the cast throw, and the binding is then
            // left unchanged.
            try
            {
                DataSortOrder sortOrder = (DataSortOrder)value;
                // Both arrows are filled, closed triangles drawn in a box about 10 wide and 7
                // high.
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    // Ascending gives a triangle pointing down, from a base at y 2 to a tip at (5,
                    // 6).
                    if (sortOrder == DataSortOrder.Ascending)
                    {
                        context.BeginFigure(new Point(1, 2), true, true);
                        context.LineTo(new Point(9, 2), true, false);
                        context.LineTo(new Point(5, 6), true, false);
                    }
                    else 
                    {
                        // Any order other than Ascending gives a triangle pointing up, from a base
                        // at y 5 to a tip at (5, 1).
                        context.BeginFigure(new Point(1, 5), true, true);
                        context.LineTo(new Point(9, 5), true, false);
                        context.LineTo(new Point(5, 1), true, false);
                    }
                }
                // Freezing makes the geometry read-only and shareable across threads, and lets WPF
                // skip change tracking for it.
                geometry.Freeze();
                return geometry;
            }
            catch
            {
                return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Do nothing.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>Unchanged value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion Methods
    }
    #endregion Class DataSortToGeometryConverter
}
