namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows;

    #endregion Using Directives

   #region Class BoolToVisibilityConverter

   /// <summary>
   /// Converter used convert from Boolean value to Visibility.
   /// </summary>
   public class BoolToVisibilityConverter : IValueConverter
   {
        #region Fields

        /// <summary>
        /// The default list of values that will be returned to make the converter more generic.
        /// </summary>
        private static object[] _defaultVisibility = new object[] { Visibility.Visible, Visibility.Collapsed, Visibility.Collapsed };

        /// <summary>
        /// Scroll-bar defaults mirror the visibility ones: visible when true, hidden when false or
        /// null.
        /// </summary>
        private static object[] _defaultScrollVisibility = new object[] { ScrollBarVisibility.Visible, ScrollBarVisibility.Hidden, ScrollBarVisibility.Hidden };

        #endregion Fields

        #region Methods

        /// <summary>
        /// Parse the string in the list as a valid enum for the target enum that will be used.
        /// </summary>
        /// <param name="targetType">The item we are trying to parse for a valid type.</param>
        /// <param name="paramText">The incoming parameter being checked.</param>
        /// <param name="defaultValue">The default value to show if we failed to get the data.</param>
        /// <param name="paramValue">The outcome of the parsing.</param>
        private static void ParseParam(Type targetType, string paramText, object defaultValue, out object paramValue)
        {
            // Set the value based upon the incoming text.
            if (!string.IsNullOrWhiteSpace(paramText))
            {
                // Only ScrollBarVisibility targets parse against that enum; every other target
                // type, including object, parses as Visibility.
                if (targetType == typeof(ScrollBarVisibility))
                {
                    // We have a valid item, need to confirm its a valid type inside the enums.
                    ScrollBarVisibility visibility;
                    // Parsing is case-sensitive; an unknown name falls back to the default for
                    // that slot.
                    if (Enum.TryParse(paramText, out visibility))
                    {
                        paramValue = visibility;
                    }
                    else
                    {
                        paramValue = defaultValue;
                    }

                    return;                     
                }

                // We have a valid item, need to confirm its a valid type inside the enums.
                Visibility emptyStateVisibility;
                if (Enum.TryParse(paramText, out emptyStateVisibility))
                {
                    paramValue = emptyStateVisibility;
                }
                else
                {
                    paramValue = defaultValue;
                }

                return;
            }

            // Empty or whitespace segments keep the default, so ";Hidden" changes only the false
            // state.
            paramValue = defaultValue;
        }

        /// <summary>
        /// Work out what the different states will be when processing the control.
        /// </summary>
        /// <param name="targetType">Use to get the enum values to use.</param>
        /// <param name="parameter">The parameter passed in.</param>
        /// <param name="trueState">The item to be displayed when the userControl is true.</param>
        /// <param name="falseState">The item to be displayed when the userControl is false.</param>
        /// <param name="nullState">The item to be displayed when the userControl is null.</param>
        private static void GetParameterValues(Type targetType, object parameter, out object trueState, out object falseState, out object nullState)
        {
            // The target type picks the default set, so the same parameter text works for both
            // Visibility and ScrollBarVisibility bindings.
            object[] defaultValues = (targetType == typeof(ScrollBarVisibility)) ? _defaultScrollVisibility : _defaultVisibility;

            trueState = defaultValues[0];
            falseState = defaultValues[1];
            nullState = defaultValues[2];

            if (parameter == null)
            {
                return;
            }

            // Format is "True;False;Null", e.g. "Collapsed;Visible" inverts and leaves null as
            // Collapsed.
            string s = parameter.ToString();

            if (string.IsNullOrWhiteSpace(s))
            {
                return;
            }

            // Split the string by semi colon.
            string[] splitParameter = s.Split(';');

            // Split never returns an empty array, so this never returns.
            if (splitParameter.Length == 0)
            {
                return;
            }

            // Get the options for the target types.
            ParseParam(targetType, splitParameter[0], defaultValues[0], out trueState);

            // With one segment, only the true state is overridden.
            if (splitParameter.Length <= 1)
            {
                return;
            }

            ParseParam(targetType, splitParameter[1], defaultValues[1], out falseState);

            if (splitParameter.Length <= 2)
            {
                        return;
            }
                        
            // Segments beyond the third are ignored.
            ParseParam(targetType, splitParameter[2], defaultValues[2], out nullState);
        }

        /// <summary>
        /// Convert from Boolean to Visibility.
        /// </summary>
        /// <param name="value">Boolean to convert.</param>
        /// <param name="targetType">Should be a Visibility type.</param>
        /// <param name="parameter">Optional parameters used for conversion.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Visibility based on Boolean value.</returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
            // Set default parameters to return based upon the type of item passed in.
            object trueState;
            // Convert and ConvertBack are virtual so derived converters can change the mapping.
            object falseState;
            object nullState;
            // States are recomputed from the parameter on every conversion.
            GetParameterValues(targetType, parameter, out trueState, out falseState, out nullState);

            // Return the correct state.
            if (value == null)
            {
                // A null value, which is also how a boxed empty bool? arrives, gives the null
                // state.
                return nullState;
            }

            // A boxed bool? with a value boxes as a plain bool, so this branch and the cast below
            // handle the same values.
            if (value is Nullable<bool>)
            {
                Nullable<bool> nullableValue = (Nullable<bool>)value;

                if (!nullableValue.HasValue)
                {
                    return nullState;
                }

                if (!nullableValue.Value)
                {
                    return falseState;
                }

                return trueState;
            }

            // A value that is not a bool makes this cast throw.
            if ((bool)value)
            {
                return trueState;
            }

            return falseState;
      }

      /// <summary>
      /// Do nothing on reverse conversion.
      /// </summary>
      /// <param name="value">Given value.</param>
      /// <param name="targetType">Target type of the value.</param>
      /// <param name="parameter">Parameters for the converter.</param>
      /// <param name="culture">User culture.</param>
      /// <returns>Unchanged value.</returns>
      public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
	return Binding.DoNothing;
      }
        #endregion Methods
   }
   #endregion Class BoolToVisibilityConverter
}
