namespace LormeNix.Reporting.View.Converters
{
   #region Using Directives

   using System;
   using System.Globalization;
   using System.Windows;
   using System.Windows.Data;

   #endregion Using Directives

   #region Class IsExpandedToVisibilityConverter

   /// <summary>
   /// The converter to convert the expanded property to visibility.
   /// </summary>
#pragma warning disable 0618
   [ValueConversion(typeof(bool), typeof(Visibility))]
#pragma warning restore 0618
   internal class IsExpandedToVisibilityConverter : IValueConverter
   {
      #region Methods

      /// <summary>
      /// Converts a IsExpanded property to a visibility value so that the content of the reporting view can be shown.
      /// </summary>
      /// <param name="value">Given value.</param>
      /// <param name="targetType">Target type of the value.</param>
      /// <param name="parameter">Parameters for the converter.</param>
      /// <param name="culture">User culture.</param>
      /// <returns>Visibility based values.</returns>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         // Parameter names the visibility when expanded: "visible", "collapsed" or "hidden" in any
         // case; none means visible.
         string str = parameter as string;

         // Set the default state for the visiblity when the view is expanded.
         Visibility expandedState;
         if ((str == null) || (str.ToLowerInvariant() == "visible"))
         {
            expandedState = Visibility.Visible;
         }
         else if (str.ToLowerInvariant() == "collapsed")
         {
            expandedState = Visibility.Collapsed;
         }
         else if (str.ToLowerInvariant() == "hidden")
         {
            expandedState = Visibility.Hidden;
         }
         else
         {
            // Any other text throws, so a mistyped parameter fails the binding instead of falling
            // back.
            throw new ArgumentException("Invalid mode specified for visibility when expanded.");
         }

         // Determine what the visibility should be when it is not expanded, which is just the opposite of the expanded state.
         Visibility collapsedState = expandedState == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

         // Now check the state of the expanded property.
         return (bool)value ? expandedState : collapsedState;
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

      #endregion Methods
   }
   #endregion Class IsExpandedToVisibilityConverter
}
