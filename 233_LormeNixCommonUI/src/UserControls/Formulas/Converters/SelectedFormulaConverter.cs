using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.UI.UserControls.Formulas.Converters
{
  /// <summary>
  /// Converts a value representing a Formula and a collection of DisplayFormulas into a single DisplayFormula.
  /// </summary>
  public class SelectedFormulaConverter : IMultiValueConverter
  {
    /// <summary>
    /// Converts from selected formula to DisplayFormula. 
    /// </summary>
    /// <remarks>Used because the selected item in a TreeView must be the corresponding DisplayFormula, but we only have the
    /// Formula at that level of the architechture.</remarks>
    /// <param name="values">Two values, a Formula and an IEnumerable<DisplayFormula></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Any count other than exactly two values throws, so the binding must always supply both.
      if (values == null || values.Length != 2)
      {
        throw new System.ArgumentNullException("Two values expected, a Formula and an IEnumerable<DisplayFormula>");
      }

      var selectedFormula = values[0] as Formula;
      var displayFormulas = values[1] as IEnumerable<DisplayFormula>;

      // Either value missing means the bindings have not resolved yet, so null is returned instead
      // of throwing.
      if (selectedFormula == null || displayFormulas == null)
      {
        return null; //no binding yet, not an error
      }

      //find the parent category formula of the selectedRow
      var selectedRow = displayFormulas.FirstOrDefault(df => df.Formula.Id == selectedFormula.ParentFormulaId);
      if (selectedRow == null) //maybe we got the category already
      {
        // Falls back to a row whose own Id matches, covering formulas that are themselves
        // top-level rows.
        selectedRow = displayFormulas.FirstOrDefault(df => df.Formula.Id == selectedFormula.Id);        
      }
      
      if (selectedRow != null)
      {
        return selectedRow;
      }
      //for user-created definitions -- just forward back to forward converter
      return new DisplayFormula(selectedFormula);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      // Only the formula slot is written back; the collection binding receives null.
      return new object[] { value, null }; //Not possible to ConvertBack key values from the value. That is our work around for id's.
    }
  }
}
