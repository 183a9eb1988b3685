using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Helper
{
    /// <summary>
    /// Generic helper methods for working with Enums.
    /// </summary>
    /// <remarks>
    /// The type is constrained to value types implementing the interfaces that enums implement.
    /// </remarks>
    /// <typeparam name="T">The enum type that's being maniplulated.</typeparam>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Although CA likes this, this is how BCL works.")]
    public static class EnumHelper<T> where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// Gets a key/value mapping of enum instances to their display text (in lieu of toString()).
        /// </summary>
        /// <remarks>
        /// The display text is extracted via the ReportingResourceHelper.GetResourceString which
        /// looks up strings using convention. The resource string expected is of the format:
        /// Name_EnumTypeName_EnumValue
        /// Where Name is the friendly name to apply, EnumTypeName is the enum whose value is passed and
        /// EnumValue is the instance of the enum.
        ///
        /// So, for example: OSD_Properties_LabelSmall.
        /// </remarks>
        public static Dictionary<T, string> ValueTextMapping
        {
            get
            {
                Type currentEnumType = typeof(T);
                Dictionary<T, string> results = new Dictionary<T, string>();
                string enumTypeName = currentEnumType.Name;

                string convention = RetrievePrefix();

                // Enum.GetValues returns each defined constant; aliases with the same value
                // share one entry.
                foreach (T value in Enum.GetValues(currentEnumType))
                {
                    string valueName = value.ToString();
                    // For example, enum Size with member Small and no prefix gives the key
                    // Size_Small.
                    string keyName = convention + enumTypeName + "_" + valueName;

                    results[value] = ReportingResourceHelper.GetResourceString(keyName);
                }

                return results;
            }
        }

        /// <summary>
        ///  Returns list of values for the specified enum with an associated display name (for use in Selector controls).
        /// </summary>
        /// <param name="resourceKeyFormat">The convention that's used to look up associated keys in the resources. Token{0} will be the current enum value, token{1} will be the enum name.</param>
        /// <param name="sortByDisplayName">true to sort the list by the display names.</param>
        /// <returns>
        /// List of values for the specified enum with an associated display name (for use in Selector
        /// controls).
        /// </returns>
        public static IList<NamedSelectFromValue> GetDisplayList(string resourceKeyFormat, bool sortByDisplayName)
        {
            List<NamedSelectFromValue> enumList = new List<NamedSelectFromValue>();
            Type currentEnumType = typeof(T);
            string enumTypeName = currentEnumType.Name;
            foreach (object enumValue in Enum.GetValues(currentEnumType))
            {
                // Token {0} is the value's name and {1} the enum type name, e.g. "Res_{1}_{0}"
                // gives Res_Size_Small.
                var location = string.Format(CultureInfo.InvariantCulture, resourceKeyFormat, enumValue, enumTypeName);
                var displayName = ReportingResourceHelper.GetResourceString(location);
                enumList.Add(new NamedSelectFromValue(displayName, enumValue));
            }

            if (sortByDisplayName)
            {
                // Sorting happens after all display names are resolved, so order follows the
                // localized text, not the numeric value.
                enumList.Sort(NamedSelectFromValue.CompareByName);
            }

            // Returned as an array, so callers cannot add or remove entries.
            return enumList.ToArray();
        }

        /// <summary>
        /// Returns all possible values for an enumerated type.
        /// </summary>
        /// <returns>All possible values for an enumerated type.</returns>
        /// <remarks>
        /// See also: http://stackoverflow.com/questions/105372/how-to-enumerate-an-enum-in-c-sharp.
        /// </remarks>
        public static List<T> GetValuesList()
        {
            var list = Enum.GetValues(typeof(T));
            // Preallocated to the exact number of enum constants.
            List<T> results = new List<T>(list.Length);

            foreach (T item in list)
            {
                results.Add(item);
            }

            return results;
        }

        /// <summary>
        ///  Retrieves an array of component values
        /// </summary>
        /// <param name="enumValue">The source enum value.</param>
        /// <returns>A list of component values of the source enum value.
        /// an empty list will be returned if no component values are found.</returns>
        public static List<T> GetComponentValues(T enumValue)
        {
            List<T> results = new List<T>();

            string[] stringValues = enumValue.ToString().Split(EnumHelper.FlagsStringSplitParams, StringSplitOptions.RemoveEmptyEntries);
            foreach (string stringValue in stringValues)
            {
                T parsed;
                // TryParse silently drops tokens that are not member names, so an undefined value
                // yields an empty list.
                bool parseResult = Enum.TryParse(stringValue, out parsed);

                if (parseResult)
                {
                    results.Add(parsed);
                }
            }

            return results;
        }

        /// <summary>
        /// Allows for specialized lookup of enum instances.
        /// </summary>
        /// <returns>The convention to apply, may be null/empty.</returns>
        private static String RetrievePrefix()
        {
            String prefix = string.Empty;
            // Matched by simple type name only, so any enum called DataContextType in any
            // namespace gets this prefix.
            if (typeof(T).Name == "DataContextType")
            {
                // This special prefix is relevant for the CurrentModel.Datacontext selector.
                prefix = "DesignerModel_";
            }

            return prefix;
        }
    }
}
