/*
 * Lets a property hold a picker object whose class supplies its own dropdown choices.
 * DropConverter builds the standard-values list from the picker currently stored in the edited
 * property, or from the first picker found when the property holds an array. It turns typed text
 * back into a picker by matching the text against those same choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

namespace Daldaren.Shared.Pickers
{
    [Serializable]
    public abstract class DropPicker
    {
        #region Internals

        /// <summary>
        /// Only types in this assembly can override this, and the converter calls it on an existing
        /// instance to get the list it offers.
        /// </summary>
        internal abstract List<DropPicker> StandardItems();

        #endregion
    }

    internal class DropConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The choices come from the value currently stored on the edited instance, not from
            // the property's declared type, so a null value falls through to the empty list.
            var value = context.PropertyDescriptor.GetValue(context.Instance);

            var drop = value as DropPicker;

            if (drop != null)
            {
                return new TypeConverter.StandardValuesCollection(drop.StandardItems());
            }

            var array = value as Array;

            if (array != null)
            {

                // FirstOrDefault gives null when the array holds no DropPicker; otherwise the first element's
                // items are used for the whole array.
                drop = array.OfType<DropPicker>().FirstOrDefault<DropPicker>();

                if (drop != null)
                {
                    return new TypeConverter.StandardValuesCollection(drop.StandardItems());
                }
            }

            // Used when the value is neither a picker nor an array containing one, so the dropdown
            // shows no entries.
            return new TypeConverter.StandardValuesCollection(new object[] { });
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string) == sourceType;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Matching is on ToString text, so if two items display the same text the first one
            // wins, and text with no match returns null.
            return GetStandardValues(context).OfType<DropPicker>().FirstOrDefault(p => p.ToString() == value.ToString());
        }
    }
}
