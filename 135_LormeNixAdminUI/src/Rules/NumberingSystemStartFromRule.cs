/*
 * Validates the start-from value of a numbering sequence against the sequence options held in
 * SequenceNumberOptionsGroupDataContext. DoValidate fails empty text and otherwise defers to
 * ValidateStartFrom. That method trims the text and applies one of two rule sets. Numeric sequence
 * types need a positive number no greater than MaxNumber; NonNumeric needs letters first and
 * digits after, with counts that match AlphaLength and SequenceLength.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class NumberingSystemStartFromRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var validationResult = ValidationResult.ValidResult;

            var dataSource = Context.DataSource as NumberingSystemWindowViewModel;
            if (dataSource != null && dataSource.SequenceNumberOptionsGroupDataContext != null)
            {
                // Empty text fails here, while whitespace-only text reaches ValidateStartFrom and
                // fails there after trimming.
                if (string.IsNullOrEmpty(value.ToString()) || !ValidateStartFrom(dataSource.SequenceNumberOptionsGroupDataContext, value.ToString()))
                {
                    validationResult = new ValidationResult(false, Message);
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Validates the start from value.
        /// </summary>
        /// <param name="numberingSystem">The numbering system.</param>
        /// <param name="startFrom">The start from.</param>
        private static bool ValidateStartFrom(NumberingSystem numberingSystem, string startFrom)
        {
            // After trimming, ' 42 ' counts as two characters in the length checks below.
            startFrom = startFrom.Trim();
            var startFromLength = startFrom.Length;

            if (startFromLength == 0)
            {
                return false;
            }

            var startFrumChars = startFrom.ToCharArray();

            if (numberingSystem.NumeringSystemSequenceType != NumberingSystemSequenceType.NonNumeric)
            {
                // Non-alpha: no letters, at most 20 chars, above 0 and not above MaxNumber; other
                // text that is not a number is rejected.
                decimal parsedStartFrom;
                // With MaxNumber 9999: '4A' fails on the letter, '0' parses but is not above 0,
                // '10000' is above MaxNumber, and '42' passes. Convert.ToDecimal parses with the
                // current culture, like TryParse.
                if (startFrumChars.Count(c => char.IsLetter(c)) > 0)
                {
                    return false;
                }
                else if (startFromLength > 20)
                {
                    return false;
                }
                else if (!decimal.TryParse(startFrom, NumberStyles.Number, CultureInfo.CurrentCulture, out parsedStartFrom))
                {
                    return false;
                }
                else if (Convert.ToDecimal(startFrom) > Convert.ToDecimal(numberingSystem.MaxNumber))
                {
                    return false;
                }
                else if (Convert.ToDecimal(startFrom) <= 0)
                {
                    return false;
                }
            }
            else
            {
                // digitsBeforeLetters holds the number of letters anywhere in the text and is then
                // used as the length of the leading part.
                var digitsBeforeLetters = startFrumChars.Count(c => char.IsLetter(c));

                // More letters than AlphaLength fails. With AlphaLength null the lifted comparison
                // is false, so this test passes.
                if (digitsBeforeLetters != 0 && digitsBeforeLetters > numberingSystem.AlphaLength)
                {
                    return false;
                }

                // digitsAfterLetters counts every digit anywhere in the text.
                var digitsAfterLetters = startFrumChars.Count(c => char.IsDigit(c));
                // A null AlphaLength means no leading letters are expected.
                var numberOfLeadingLetters = numberingSystem.AlphaLength ?? 0;

                // The first digitsBeforeLetters characters form the alpha part and the rest form
                // the numeric part; for example, 'AB0042' splits into 'AB' and '0042'.
                var alphaPart = startFrom.Substring(0, digitsBeforeLetters);
                var numericPart = startFrom.Remove(0, alphaPart.Length);

                var alphaPartChars = alphaPart.ToCharArray();

                if (numberingSystem.SuppressLeftSequencePadding)
                {
                    // With SuppressLeftSequencePadding, the missing letters are counted as
                    // present: AlphaLength 3 and text 'B0042' give 1 + (3 - 1) = 3.
                    digitsBeforeLetters += numberingSystem.AlphaLength.Value - alphaPartChars.Length;
                }

                var numericPartChars = numericPart.ToCharArray();

                // Example with AlphaLength 2 and SequenceLength 4: 'AB0042' has 2 letters and 4
                // digits and passes. 'AB042' fails with 3 digits. '0042AB' passes the counts but
                // fails next, because its alpha part '00' holds digits.
                if (numberOfLeadingLetters != digitsBeforeLetters || numberingSystem.SequenceLength != digitsAfterLetters)
                {
                    return false;
                }
                else if (alphaPartChars.Count(c => char.IsDigit(c)) != 0)
                {
                    return false;
                }
                else if (numericPartChars.Count(c => char.IsLetter(c)) != 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
