/*
 * Returns the maximum input length from the reference item in the second of exactly two bound
 * values. A reference whose name has the IdCharacter item type allows one character. Every other
 * case, including missing or wrong-typed values, allows fifty. The first bound value is never
 * read.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    /// <summary>
    /// Converters the user input type into max length allowable (i.e. Integer 1 - 50, ApplicationSelectionList 1).
    /// </summary>
    public class MaxLengthTextBoxConverter : IMultiValueConverter
    {
        /// <summary>
        /// This limit is returned only for the IdCharacter item type.
        /// </summary>
        private const int MinVal = 1;
        /// <summary>
        /// This limit is the default for every other case.
        /// </summary>
        private const int MaxVal = 50;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 2)
            {
                var referenceItem = values[1] as ReferenceItem;
                if (referenceItem != null)
                {
                    switch (referenceItem.Name.ApplicationSelectionListItemType)
                    {
                        // Only the ID character token gets the one-character limit.
                        case ApplicationSelectionListItemType.IdCharacter:
                            return MinVal;
                    }
                }
            }
            return MaxVal;
        }

        /// <summary>
        /// Only one-way use is handled, and no values are produced for the sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
