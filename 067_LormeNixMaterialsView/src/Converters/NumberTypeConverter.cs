/*
 * Extends SingleConverter so that an empty string stays an empty string and null goes to the base
 * converter. Other text is parsed as a float with the current culture, or a plain Exception naming
 * the value is thrown.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace LormeNix.Materials.View.Converters
{
  public class NumberTypeConverter : SingleConverter
  {
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value == null)
        return base.ConvertFrom(context, culture, value);

      var input = value as string ?? value.ToString();
      if (input == string.Empty)
        return string.Empty;

      float result;
      if (float.TryParse(input, out result))
        return result;

      throw new Exception(string.Format("The value '{0}' cannot be parsed.", input));
    }
  }
}
