namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    using LormeNix.Reporting.BusinessEntities.DataCollation;

    #endregion Using Directives

   #region Class NodeTypeToBrushConverter

   /// <summary>
   /// The converter to convert the node type to background colour.
   /// </summary>
   public class NodeTypeToBrushConverter : IValueConverter
   {
      #region Methods

      /// <summary>
      /// This is used to return the brush based on the node.
      /// </summary>
      /// <param name="value">Given value.</param>
      /// <param name="targetType">Target type of the value.</param>
      /// <param name="parameter">Parameters for the converter.</param>
      /// <param name="culture">User culture.</param>
      /// <returns>Brush.</returns>
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
	 // Keeps the element used for the resource lookup so the brush resolves in the scope of the
	 // item being styled.
	 FrameworkElement fe;
	 CollationFlowNode node;

	 TreeViewItem tvi = value as TreeViewItem;
	 if (tvi != null)
	 {
	    node = tvi.Header as CollationFlowNode;
           fe = tvi;
	 }
	 else
	 {
            ContentPresenter cp = value as ContentPresenter;
            if (cp == null)
            {
               return Binding.DoNothing;
            }

            // A presenter whose content is not a node returns DoNothing below.
            node = cp.Content as CollationFlowNode;
            fe = cp; 
	 }

	 if (node == null)
	 {
	    return Binding.DoNothing;
	 }

	 // The parameter selects which brush role to look for, e.g. "Foreground"; empty or non-string
	 // gives "Background".
	 string typeOverride = parameter as string;
	 if (string.IsNullOrEmpty(typeOverride))
	 {
	    typeOverride = "Background";
	 }

	 // The key is built from the node's runtime class name, e.g. a node of class FooNode with no
	 // parameter looks up "FooNodeBackgroundBrush".
	 Brush brush = fe.TryFindResource("" + node.GetType().Name + typeOverride + "Brush") as Brush;
	 if (brush == null)
	 {
	    // Falls back to a shared key such as "DefaultNodeBackgroundBrush" when the type has no
	    // brush of its own.
	    brush = fe.TryFindResource("DefaultNode" + typeOverride + "Brush") as Brush;
	 }

	 if (brush == null)
	 {
	    // With neither key found, the target keeps its current value.
	    return Binding.DoNothing;
	 }
	 return brush;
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
   #endregion Class NodeTypeToBrushConverter
}
