using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// This class implements the <see cref="IMultiValueConverter" /> interface to
    /// select a properly formatted <see cref="CoverLetter" /> instance based on
    /// whether its jurisdiction ID matches the state ID, or if the cover letter
    /// is a common cover letter.
    /// </summary>
    internal sealed class CoverLetterSourceConverter : OneWayToTargetMultiValueConverter
    {
        #region OneWayToTargetMultiValueConverter / IMultiValueConverter Members

        /// <summary>
        /// This method implements the IMultiValueConverter::Convert method.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>
        /// Upon success, the method returns an IEnumerable&lt;&gt; of items
        /// that represents the array of cover letters that most closely match the
        /// specified state ID.  Otherwise, it returns an value of
        /// DependencyProperty.UnsetValue to indicate a conversion failure.
        /// </returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected bindings are values[0] as the cover letters and values[1] as the state ID
            // string. Any other shape leaves these null.
            IEnumerable<IdValuePair<CoverLetter>> coverLetters = null;
            string stateId = null;

            if (values != null && values.Length >= 2)
            {
                coverLetters = values[0] as IEnumerable<IdValuePair<CoverLetter>>;
                // A non-string state ID becomes null, and the letters are still filtered with that
                // null.
                stateId = values[1] as string;
            }

            if (coverLetters != null)
            {
                // Each conversion gets a new list. An empty result is still a list, not
                // UnsetValue.
                return coverLetters.Where(item =>
                {
                    return Utilities.IsValidCoverLetterForState(item, stateId);

                }).ToList();
            }

            // UnsetValue tells WPF to fall back to the binding's default, instead of showing a
            // null source.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
