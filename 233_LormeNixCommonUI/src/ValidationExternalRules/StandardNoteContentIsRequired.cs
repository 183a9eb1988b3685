using System.Globalization;
using System.Windows.Controls;
using System.Windows.Documents;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Common.UI.ValidationExternalRules
{
    /// <summary>
    /// Validation rule that makes sure Flow Document is not empty.
    /// </summary>
    public class StandardNoteContentIsRequired : RuleBase
    {
        #region Methods
        /// <summary>
        /// To check whether Flow Document is not empty(condition to check whether it is invalid or not).
        /// If it is invalid, validation message gets returned.
        /// </summary>
        /// <param name="value">Validation Parameter.</param>
        /// <param name="cultureInfo">An object that provides culture-specific information.</param>
        /// <returns>Returns the result of Validation.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a FlowDocument, including null, passes.
            var flowDocument = value as FlowDocument;
            if (flowDocument != null)
            {
                //ContentStart, ContentEnd properties are used to construct a TextRange  that represents the entire content of the FlowDocument
                var textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
                if (textRange != null)
                {
                    string text = textRange.Text;
                    // Text that is only whitespace or line breaks counts as empty. For example, a
                    // document holding only empty paragraphs fails.
                    if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                    {
                        return new ValidationResult(false, base.Message);
                    }
                }
            }
            return ValidationResult.ValidResult;
        }

        #endregion
    }
}
