/*
 * Picks a brush for an ActivePreviewTextState from three brushes set as properties, typically in
 * XAML. NullOrEmptyToVisibility maps a null or empty value to true and passes it to the inherited
 * bool-to-visibility conversion.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using LormeNix.Reporting.View.Enumerations;

namespace LormeNix.Reporting.View.Converters
{
    [ValueConversion(typeof(ActivePreviewTextState), typeof(SolidColorBrush))]
    public class ValueStateToBrushConverter : IValueConverter
    {
        #region Public properties

        /// <summary>
        /// Used for the Error state; leaving it unset makes that state keep the target's current
        /// value.
        /// </summary>
        public Brush ErrorValueBrush
        {
            get
            {
                return _errorValueBrush;
            }

            set
            {
                _errorValueBrush = value;
            }
        }

        /// <summary>
        /// Used for Normal and for any state not handled explicitly.
        /// </summary>
        public Brush NormalValueBrush
        {
            get
            {
                return _normalValueBrush;
            }

            set
            {
                _normalValueBrush = value;
            }
        }

        public Brush ChangedValueBrush
        {
            get
            {
                return _changedValueBrush;
            }

            set
            {
                _changedValueBrush = value;
            }
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value of another type, or null, returns DoNothing, so the target keeps its brush.
            if (value is ActivePreviewTextState)
            {
                switch ((ActivePreviewTextState)value)
                {
                    case ActivePreviewTextState.Changed:
                        // A missing brush yields DoNothing rather than null, so the target is not
                        // cleared.
                        return _changedValueBrush ?? Binding.DoNothing;
                    case ActivePreviewTextState.Error:
                        return _errorValueBrush ?? Binding.DoNothing;
                    // Any state other than Changed or Error, including values added to the enum
                    // later, falls here.
                    default:
                        return _normalValueBrush ?? Binding.DoNothing;
                }
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion

        #region Fields

        private Brush _errorValueBrush;
        private Brush _normalValueBrush;
        private Brush _changedValueBrush;

        #endregion
    }

    /// <summary>
    /// Feeds an "is null or empty" bool into the base converter, so any parameter handling the base
    /// applies still holds.
    /// </summary>
    public class NullOrEmptyToVisibility : BoolToVisibilityConverter
    {
        #region BoolToVisibilityConverter Members

        /// <summary>
        /// Converts a null or empty string to a <see cref="Visibility"/> type
        /// </summary>
        /// <param name="value">null or string to convert</param>
        /// <param name="targetType">binding target type</param>
        /// <param name="parameter">user defined value</param>
        /// <param name="culture">binding culture</param>
        /// <returns>the converted object</returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isNullOrEmpty;
            if (value == null)
            {
                isNullOrEmpty = true;
            }
            else
            {
                // Whitespace is not empty here, so " " counts as having content; a ToString result
                // of null counts as empty.
                isNullOrEmpty = String.IsNullOrEmpty(value.ToString());
            }

            return base.Convert(isNullOrEmpty, targetType, parameter, culture);
        }

        #endregion        
    }
}
