// Stand-in for the string tables of Actipro's WPF products: each product's SR class holds the
// custom strings an application sets by resource name, in place of the control's own text.
using System.Collections.Generic;

namespace ActiproSoftware.Products
{
    /// <summary>One table per product (per TName, the product's SRName enum).</summary>
    public abstract class CustomStringTable<TName> where TName : struct
    {
        private static readonly Dictionary<string, string> _customStrings = new Dictionary<string, string>();

        /// <summary>Sets the text shown for the named resource; null removes the custom text.</summary>
        public static void SetCustomString(string name, string value)
        {
            lock (_customStrings)
            {
                if (value == null)
                    _customStrings.Remove(name);
                else
                    _customStrings[name] = value;
            }
        }

        /// <summary>The custom text set for the resource, or null where none is set.</summary>
        public static string GetString(TName name)
        {
            lock (_customStrings)
            {
                string value;
                return _customStrings.TryGetValue(name.ToString(), out value) ? value : null;
            }
        }
    }
}
