using System;
using System.Reflection;
using LormeNix.DisplayProperties;

namespace LormeNix.Utilities
{
    /// <summary>
    /// A utility class to return DisplayName attribute values conveniently for Enums.
    /// </summary>
    public static class EnumDataExtractor
    {

        #region Public methods
        /// <summary>
        /// Extract the DisplayName attribute value from an Enum.
        /// </summary>
        /// <param name="enumValue">The Enum value to extract</param>
        /// <returns></returns>
        public static string ExtractDisplayName(this Enum enumValue)
        {
            // Set default of Enum.ToString
            string displayName = enumValue.ToString();

            // Find the DisplayNameAttribute on the Enum; a flags value whose ToString lists names
            // (every other member of value 0 with it) is the first member declared with the value.
            FieldInfo fi = enumValue.GetType().GetField(displayName)
                ?? Array.Find(enumValue.GetType().GetFields(BindingFlags.Public | BindingFlags.Static), field => field.GetValue(null).Equals(enumValue));
            // With no member of the value, such as a combined flags value or an undefined number,
            // the plain ToString text is kept.
            if (fi != null)
            {
                displayName = fi.Name;
                // Only the first LocDisplayNameAttribute is used; the attribute allows one per
                // field anyway.
                object[] attArray = fi.GetCustomAttributes(typeof(LocDisplayNameAttribute), false);
                if (attArray.Length > 0)
                {
                    displayName = ((LocDisplayNameAttribute)attArray[0]).Name;
                }
            }
            return displayName;
        }

        /// <summary>
        /// Indicates if the passed enum value is Sortable.
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static bool IsEnumSortable(Enum enumValue)
        {
            // The mark is read from the enum type itself, not from the value, so every value of a
            // marked enum reports true.
            return enumValue.GetType().GetCustomAttributes(typeof(SortableEnumAttribute), false).Length > 0;
        }

        /// <summary>
        /// Extract the SortHint attribute value from an Enum.
        /// </summary>
        /// <param name="enumValue">The Enum value to extract</param>
        /// <returns></returns>
        public static int ExtractSortHint(Enum enumValue)
        {
            // Set default of the Enum's integer value
            var sortHint = Convert.ToInt32(enumValue);

            // Find the SortHintAttribute on the Enum
            var fi = enumValue.GetType().GetField(enumValue.ToString());
            // A value with no named field keeps its integer value as the sort hint.
            if (fi != null)
            {
                var attArray = fi.GetCustomAttributes(typeof(SortHintAttribute), false);
                if (attArray.Length > 0)
                {
                    // A SortHint replaces the integer value outright, so hinted and unhinted
                    // members share one number range; an unhinted member with value 5 sorts with a
                    // hint of 5.
                    sortHint = ((SortHintAttribute)attArray[0]).SortNum;
                }
            }
            return sortHint;
        }

        /// <summary>
        /// Extract an array of DisplayName attribute values from an Enum type.
        /// </summary>
        /// <param name="enumType">The Enum type to extract</param>
        /// <returns></returns>
        public static string[] ExtractDisplayNames(Type enumType)
        {
            // Names come back in the order Enum.GetValues gives, which is ascending underlying
            // value, not declaration order.
            Array enumValues = Enum.GetValues(enumType);
            int iEnumCount = enumValues.Length;
            string[] strings = new string[iEnumCount];

            for (int i = 0; i < iEnumCount; i++)
            {
                strings[i] = ExtractDisplayName((Enum)enumValues.GetValue(i));
            }
            return strings;
        }

        /// <summary>
        /// Determines if the Enum is marked as [Obsolete].
        /// A value without a matching field is treated as obsolete.
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static bool IsObsolete(Enum enumValue)
        {
            // Find the Obsolete on the Enum
            FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            // A value with no named field, such as a combined flags value, counts as obsolete and
            // so is treated like a retired member.
            if (fi != null)
            {
                object[] attArray = fi.GetCustomAttributes(typeof(ObsoleteAttribute), false);
                if (attArray.Length > 0)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Is this a browsable enum from the DynamicBrowsableConfigAttribute?
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static bool IsBrowsableByConfigAttribute(this Enum enumValue)
        {
            // Find the DynamicBrowsableConfigAttribute on the Enum
            FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
            // With no field, or no DynamicBrowsableConfigAttribute on it, the value is shown.
            if (fi != null)
            {
                object[] attArray = fi.GetCustomAttributes(typeof(DynamicBrowsableConfigAttribute), false);
                if (attArray.Length > 0)
                {
                    return ((DynamicBrowsableConfigAttribute)attArray[0]).IsBrowsable;
                }
            }
            return true;
        }

        #endregion

    }
}
