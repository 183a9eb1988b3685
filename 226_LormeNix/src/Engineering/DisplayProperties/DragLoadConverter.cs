/*
 * Gives the property grid a summary of a drag-load condition collection, such as "(Collection: 3
 * conditions)", instead of its type name. A value that is not a DragLoadCondArray, as happens when
 * several objects are selected, is resolved through the property descriptor's private
 * "descriptors" array. Only the first selected object's collection is counted.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

using LormeNix.Defaults;
using LormeNix.BuildingCode;

namespace LormeNix.Engineering.DisplayProperties
{
    class DragLoadConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(DragLoadCondArray))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            DragLoadCondArray dragLoad;
            if (value is DragLoadCondArray)
            {
                dragLoad = (DragLoadCondArray)value;
                // destinationType is not checked, so any requested type gets the summary string.
                return ConvertToString(dragLoad);
            }
            if (value != null)
            {
                // Reads the non-public "descriptors" field by reflection and takes its first
                // entry's value from the selected object.
                PropertyDescriptor[] pa = context.PropertyDescriptor.GetType().GetField("descriptors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context.PropertyDescriptor) as PropertyDescriptor[];
                if (pa != null && pa.Length > 0)
                {
                    dragLoad = pa[0].GetValue(value) as DragLoadCondArray;
                    return ConvertToString(dragLoad);
                }
            }
            else if (value == null)
            {
                return ConvertToString(null);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private string ConvertToString(DragLoadCondArray input)
        {
            if (input == null)
            {
                // A null collection is shown as zero conditions.
                return string.Format("(Collection: 0 conditions)");
            }
            return string.Format("(Collection: {0} conditions)", input.Count);
        }
    }
}
