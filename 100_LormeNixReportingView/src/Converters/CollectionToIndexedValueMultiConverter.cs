using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Reporting.View.Converters
{
  /// <summary>
  /// Provides generic support for multi-value converters used to derive a single property value from multiple discreet collections and values.
  /// </summary>
  public class CollectionToIndexedValueMultiConverter : IMultiValueConverter
  {
    #region Methods
    #region Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    /// <overloads>
    /// <summary>
    /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
    /// </summary>
    /// <param name="values">
    /// The array of values that the source bindings in the <see cref="MultiBinding"/> produces. The <paramref name="values"/> should be
    /// expected to match element order to the ordering of the associated <see cref="PropertyPath"/> instances as configured within the
    /// <see cref="MultiBinding"/>.
    /// </param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A converted value.  If the method returns null, the valid null value is used.
    /// <para>
    /// A return value of <see cref="DependencyProperty"/>.<see cref="DependencyProperty.UnsetValue"/>
    /// indicates that the converter did not produce a value, and that the binding should use the
    /// <see cref="BindingBase"/>.<see cref="BindingBase.FallbackValue"/> if it is available, or else
    /// will use the default value.
    /// </para>
    /// </returns>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Exactly two values are expected: the collection first, then the index or key.
      if (values.Length == 2)
      {
        IList list = values[0] as IList;
        if (list != null)
        {
          // The index must be a boxed int; other numeric types such as long or double give null
          // here and are not used as list indices.
          int? index = values[1] as int?;
          // Out-of-range indices fall through instead of throwing, which allows for a binding that
          // updates the index before the list.
          if (index.HasValue && index.Value >= 0 && index.Value < list.Count)
          {
            return list[index.Value];
          }
        }

        // The dictionary path is still tried when the list lookup fails, in case a type implements
        // both interfaces.
        IDictionary dictionary = values[0] as IDictionary;
        // Dictionary.Contains is guarded because a null key would throw.
        if (dictionary != null && values[1] != null && dictionary.Contains(values[1]))
        {
          return dictionary[values[1]];
        }
      }

      // UnsetValue lets the binding use its FallbackValue.
      return DependencyProperty.UnsetValue;
    }
    #endregion
    #region ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    /// <summary>
    /// This converter can only convert in one direction.
    /// </summary>
    /// <remarks>
    /// This method returns <see langword="null" /> for every conversion back request.
    /// </remarks>
    /// <param name="value">
    /// The value that the binding target produces.
    /// </param>
    /// <param name="targetTypes">
    /// The array of <see cref="Type">Types</see> that the method can convert to.
    /// </param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns><see langword="null" />; always.</returns>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
    #endregion
    #endregion
  }
}
