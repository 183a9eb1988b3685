/*
 * Maps a ProcessingCommandRunningMode value to a localized label for one-way display, using a
 * fixed resource key for each mode.
 */
using System;
using System.Windows.Data;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// The ValueConversion attribute declares the source and target types to tools; it does not
    /// enforce them at runtime.
    /// </summary>
    [ValueConversion(typeof(ProcessingCommandRunningMode), typeof(string))]
    public class ProcessingCommandRunningModeToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, 
        System.Globalization.CultureInfo culture)
        {
            // return string version of enum
            ProcessingCommandRunningMode mode = (ProcessingCommandRunningMode)value;

            switch (mode)
            {
                case ProcessingCommandRunningMode.Unknown:
                    return ReportingResourceHelper.GetResourceString("ProcessingCommandRunningMode_Unknown");
                case ProcessingCommandRunningMode.ProcessOnly:
                    return ReportingResourceHelper.GetResourceString("ProcessingCommandRunningMode_ProcessOnly");
                case ProcessingCommandRunningMode.PreviewAndProcess:
                    return ReportingResourceHelper.GetResourceString("ProcessingCommandRunningMode_PreviewAndProcess");
                // Numeric values outside the named members also get the Unknown label, so an
                // undefined mode still produces readable text.
                default:
                    return ReportingResourceHelper.GetResourceString("ProcessingCommandRunningMode_Unknown");
            }

        }
        /// <summary>
        /// Display only; the source mode is never changed.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // not used
            return Binding.DoNothing;
        }
    }
}
