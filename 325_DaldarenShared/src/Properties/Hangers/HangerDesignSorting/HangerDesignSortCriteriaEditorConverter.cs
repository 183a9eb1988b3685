/*
 * Turns a hanger sort criteria picker into display text made from the display names of its
 * criteria in their current order.
 */
using LormeNix.Utilities;
using Daldaren.Serialization;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{

  [Serializable]
  public class HangerDesignSortCriteriaEditorConverter : TypeConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
    {
      StringBuilder sb = new StringBuilder();
      // Names are appended directly, with no separator between them.
      foreach (var options in ((HangerDesignsSortCriteriaPicker)value).SortedOptions)
      {
        sb.Append(options.SortCriteria.ExtractDisplayName());
      }

      return sb.ToString();
    }

  }

}
