/*
 * Turns property values into text in external units through one lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;

namespace LormeNix.Libraries.UI {
  public class PropertyFormatter {
    private static PropertyFormatter instance;

    #region Constructors ***************************************************
    private PropertyFormatter() { }

    public static PropertyFormatter Instance {
      get {
        if (instance == null) {
          instance = new PropertyFormatter();
        }
        return instance;
      }
    }

    /// <summary>
    /// Float collections are converted one by one and joined with a comma and space, so two values
    /// give "a, b"; anything else is converted only when its ToString parses as a double, otherwise
    /// that text is returned unchanged.
    /// </summary>
    public string Format(object obj, ExternalUnitAttribute unitAttr) {
      string value = obj.ToString();
      IExternalUnit ext = unitAttr.ExternalUnit;

      if (obj is ICollection<float>) {
        ICollection<float> collection = obj as ICollection<float>;
        List<string> convertedValues = new List<string>();
        // convert the values to external
        foreach (float val in collection) {
          convertedValues.Add(UnitsAPI.ConvertToExternal<float>(val, ext));
        }
        value = String.Join(", ", convertedValues.ToArray());
      } else {
        double result;
        if (double.TryParse(value, out result)) {
          value = UnitsAPI.ConvertToExternal<double>(result, ext);
        }
      }

      return value;
    }
  }
  #endregion
}
