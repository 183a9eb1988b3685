using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Helper
{
    /// <summary>
    /// Represents the EnumHelper static utilities class.
    /// </summary>
    public static class EnumHelper
    {
        internal static readonly String[] FlagsStringSplitParams = new[] { ", " };

        /// <summary>
        /// Retrieves an array of component values
        /// </summary>
        /// <param name="enumValue">The source enum value.</param>
        /// <returns>An IList object containing the component values of the source enum value.</returns>
        /// <remarks>
        /// This method relies on the fact that the ToString methods of flags enums return a comma
        /// delimited lists of enum member names for those enum values which are compised of multiple
        /// enum members.
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We don't care why the element couldn't be parsed.")]
        public static IList GetComponentValues(object enumValue)
        {
            Type enumType = enumValue.GetType();
            IList result = new List<Object>();

            // For a flags value made of several members ToString yields names joined by ", "; a
            // single member or an undefined numeric value yields one token.
            string[] stringValues = enumValue.ToString().Split(FlagsStringSplitParams, StringSplitOptions.RemoveEmptyEntries);
            foreach (string stringValue in stringValues)
            {
                // A token that does not parse, such as a bare number, is skipped, so the list may
                // be empty but no exception escapes.
                try
                {
                    object parsed = Enum.Parse(enumType, stringValue);
                    result.Add(parsed);
                }
                catch
                {
                    // Ignore this one. May happen when working on the design surface.
                }
            }

            return result;
        }
    }
}
