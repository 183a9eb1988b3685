namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Data;

    using LormeNix.Reporting.BusinessEntities.ImageLibrary;
    using LormeNix.Reporting.Resources;

    #endregion Using Directives

    #region Class DataLocationToHelpTextConverter
    /// <summary>
    /// Used to convert a DataLocation value to some help text.
    /// </summary>
#pragma warning disable 0618
    [ValueConversion(typeof(DataLocation), typeof(string))]
#pragma warning restore 0618
    internal class DataLocationToHelpTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts the storage type value to the help text string.
        /// </summary>
        /// <param name="value">The value to convert to the help text.</param>
        /// <param name="targetType">The type that the incoming object needs to be converted to.</param>
        /// <param name="parameter">Optional parameter. </param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns the help text for the data location.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-DataLocation value makes the unboxing cast throw.
            DataLocation dataLocationValue = (DataLocation)value;
            string helpText;
            // Each known location maps to its help text resource.
            switch (dataLocationValue)
            {
                case DataLocation.EmbeddedImage:
                    helpText = ReportingResourceHelper.GetResourceString("SharedImage_EmbeddedHelp");
                    break;
                case DataLocation.AbsolutePath:
                    helpText = ReportingResourceHelper.GetResourceString("SharedImage_AbsolutePathHelp");
                    break;
                case DataLocation.RelativePath:
                    helpText = ReportingResourceHelper.GetResourceString("SharedImage_RelativePathHelp");
                    break;
                default:
                    // Unlisted locations show no help text rather than failing.
                    helpText = string.Empty;
                    break;
            }

            return helpText;
        }

        /// <summary>
        /// Do nothing on reverse conversion.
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
    }
    #endregion
}
