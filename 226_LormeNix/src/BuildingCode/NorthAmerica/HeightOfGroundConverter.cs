using LormeNix.DisplayProperties.UnitDisplayTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.BuildingCode.NorthAmerica
{
  // Caution! This is a converter that converts a collection of item to individual items, the code logic will always have to go through the loop to convert each item.
  public class HeightOfGroundConverter : ExpandableObjectConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
    {
      // Shows one value only if all heights are equal, otherwise "Varies".
      if (!(value is IEnumerable<Distance>))
        return base.ConvertTo(context, culture, value, destType);
      IEnumerable<Distance> distances = value as IEnumerable<Distance>;
      Distance distance1 = null;
      foreach (Distance distance2 in distances)
      {
        if (distance1 == null)
          distance1 = distance2;
        // Compares exact float values, so nearly equal heights still show "Varies".
        if (distance1.Value != distance2.Value)
          return "Varies";
      }
      // An empty collection shows as zero.
      if (distance1 == null)
        distance1 = new Distance(0.0f, 0.0f, 0.0f);
      return new DistanceConverter().ConvertTo(distance1, destType);
    }
  }
}
