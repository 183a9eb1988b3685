using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Common.UI.ValidationExternalRules
{
    /// <summary>
    /// Validation rule that makes sure the entered standard note title should be unique.
    /// </summary>
    public class StandardNoteTitleUniqueRule : RuleBase
    {
        #region Methods

        /// <summary>
        /// Perform the explicit validation. The outer VaidationResultsControl container will call this method only if
        /// it's HasValidated property is true.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="cultureInfo">A cultureInfo instance which may be used to validate the specified value.</param>
        /// <returns>Returns a ValidationResult instance representing the valid or invlid state of the value specified</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // An empty title, or a DataItem that is not a StandardNote, passes without any lookup.
            string title = value as string;
            StandardNote standardNote = DataItem as StandardNote;

            if (!string.IsNullOrEmpty(title) && standardNote != null)
            {
                // The manager lookup and the uniqueness query run on every validation of the
                // title.
                StandardNoteManagerBC manager = ManagerBCMapper.Instance
                    .GetManagerBC<StandardNoteManagerBC, StandardNote>();

                // The note's Id and CategoryId are passed along with the title, so the result
                // depends on which note is being edited and its category, not only on the text.
                if (!manager.IsStandardNoteTitleUnique(title, standardNote.Id, standardNote.CategoryId))
                {
                    return new ValidationResult(false, base.Message);
                }
            }
            return ValidationResult.ValidResult;
         }

        #endregion
    }
}
