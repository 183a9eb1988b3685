using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

using RallaVia.Report_Engine.Units;
using RallaVia.ReportEngine;

namespace RallaVia.Report_Engine.Units
{
    /// <summary>
    /// Implements TwoWays converter.
    /// </summary>
    public class UnitValueConverter : UnitConverter, IValueConverter
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitValueConverter() : base()
        {
        }

        /// <summary>
        /// Implements the conversion of a UnitEnumeration to a string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter">The parameter must hold a valid LengthMeasurementUnit string.</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter names the target unit. A null, empty or non-string parameter returns
            // null without calling the base converter.
            string targetName = parameter as string;

            if (string.IsNullOrEmpty(targetName))
                return null;

            // The culture argument is not passed on; the conversion depends only on the unit name,
            // the value and the target type.
            return ConvertTo(targetName, value, targetType);
        }

        /// <summary>
        /// Implements the conversion of a text string to UnitEnumeration.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter">The paramter must hold a valid LengthMeasurementUnit string.</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string unitString = parameter as string;

            if (string.IsNullOrEmpty(unitString))
                return null;
            try
            {
                return ConvertFrom(unitString, value, targetType);
            }
            catch (FormatException e)
            {
                // A FormatException is not rethrown. Its message becomes the converted value, so
                // the binding source receives the error text instead of a number.
                return e.Message;
            }
        }
    }
}
