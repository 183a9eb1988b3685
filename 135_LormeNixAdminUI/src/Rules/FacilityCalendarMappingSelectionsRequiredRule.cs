using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Each column uses its own instance, with the MessageId choosing which selection id it checks.
    /// </summary>
    public class FacilityCalendarMappingSelectionsRequiredRule : RuleBase
    {
        /// <summary>
        /// Validation rule which checks that lookup values are not null. 
        /// User can't run a validation check on the PicklistLookup columns because the Display Text of the column must be bound to the Select Lov Key.
        /// We only have the LookupId (Guid) from the FacilityCalendarMappings (db structure). We need to be able to bind this
        /// to the PicklistLookup so we can display the values on the UI. Therefore, the egrid cell is bound using a text expression
        /// then we validate for 0 guid.
        /// </summary>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // An empty Guid means no lookup value was picked, because the grid is bound to the id
            // through a text expression.
            var facilityCalendarMapping = DataItem as FacilityCalendarMapping;

            if (facilityCalendarMapping != null)
            {
                // MessageId picks the column, so an instance with any other MessageId always
                // passes.
                if (MessageId == "FacilityCalendarMapping_CalendarTypeRequired" &&
                    facilityCalendarMapping.CalendarTypeSelectionListId == new Guid())
                {
                    return new ValidationResult(false, Message);
                }
                if (MessageId == "FacilityCalendarMapping_GroupTypeRequired" &&
                    facilityCalendarMapping.GroupTypeSelectionListId == new Guid())
                {
                    return new ValidationResult(false, Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
