/*
 * Extends DateTimeConverter so that an empty string stays an empty string instead of becoming a
 * date, while null goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.Materials.View.Converters
{
  public class DateTypeConverter : DateTimeConverter
  {
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value == null)
        return base.ConvertFrom(context, culture, value);

      var input = value as string ?? value.ToString();
      if (input == string.Empty)
        return string.Empty;

      DateTime result;
      // TryParse here uses the thread's current culture, and text that fails to parse throws a
      // plain Exception naming the value.
      if (DateTime.TryParse(input, out result))
        return result;

      throw new Exception(string.Format("The value '{0}' cannot be parsed.", input));
    }
  }
}
