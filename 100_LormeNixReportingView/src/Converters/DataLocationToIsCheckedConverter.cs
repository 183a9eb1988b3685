namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Data;

    using LormeNix.Reporting.BusinessEntities.ImageLibrary;
    #endregion
    #region Class DataLocationToIsCheckedConverter

    /// <summary>
    /// Used to convert a DataLocation value to a checked value for a radio button.
    /// </summary>
#pragma warning disable 0618
    [ValueConversion(typeof(DataLocation), typeof(bool))]
#pragma warning restore 0618
    internal class DataLocationToIsCheckedConverter : IValueConverter
    {
        /// <summary>
        /// Converts the storage type value to a true/false value to determine radio buttons which will be checked and not checked.
        /// </summary>
        /// <param name="value">The data location value.</param>
        /// <param name="targetType">The type that the incoming object needs to be converted to.</param>
        /// <param name="parameter">Constant value to be used in the conversion. </param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns whether the radio button is checked.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Meant for a group of radio buttons, each passing the location it stands for as the
            // parameter.
            bool isChecked;
            var param = parameter as string;
            // A null value makes this unboxing cast throw before the parameter is checked.
            var dataLocationValue = (DataLocation) value;
            // If we have been passed a param then just do a direct comparison with that param. 
            switch (param)
            {
                // Parameter names differ from the enum members: "AbsolutePath" and "RelativePath"
                // map to ABSOLUTEPath and RELATIVEPath.
                case "EmbeddedImage":
                    isChecked = dataLocationValue == DataLocation.EmbeddedImage;
                    break;
                case "AbsolutePath":
                    isChecked = dataLocationValue == DataLocation.AbsolutePath;
                    break;
                case "RelativePath":
                    isChecked = dataLocationValue == DataLocation.RelativePath;
                    break;
                default:
                    // An unknown or missing parameter leaves the button unchecked.
                    isChecked = false;
                    break;
            }

            return isChecked;
        }

        /// <summary>
        /// Perform a reverse conversion.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>The data location for the checked radio button.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking a button leaves the source alone; an unknown parameter sends back the enum's default value.
            var resultVal = default(DataLocation);
            var isChecked = (bool)value;
            if (!isChecked)
            {
                return Binding.DoNothing;
            }
            // Parameter strings must match those in Convert exactly and are case-sensitive.
            switch (parameter as string)
            {
                case "EmbeddedImage":
                    resultVal = isChecked ? DataLocation.EmbeddedImage : resultVal;
                    break;
                case "AbsolutePath":
                    resultVal = isChecked ? DataLocation.AbsolutePath : resultVal;
                    break;
                case "RelativePath":
                    resultVal = isChecked ? DataLocation.RelativePath : resultVal;
                    break;
            }

            return resultVal;
        }
    }
    #endregion
}
