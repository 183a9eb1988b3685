#region <<Namespaces>>
using System;
using System.ComponentModel;
using System.Globalization;
#endregion

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Class for the converter object
    /// This class
    /// 1) Converts the value associated with the property to a string for display when in collapsed state & dialog button is clicked
    /// 2) Allows the ComponentModel designer to expand out the actual individual DisplayProperties that define this object
    /// </summary>
    public class CompositeListConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// The collapsed row always shows empty text. The value can be expanded but has no summary.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
                return "";
        }
    }
}
