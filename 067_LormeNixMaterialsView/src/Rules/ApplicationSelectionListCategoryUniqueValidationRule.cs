/*
 * Rejects an application selection list category that the composite configuration view model
 * reports as a duplicate name, using a resource message. The value is cast with as, so a value of
 * another type reaches IsDuplicateName as null.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.Rules
{
    public class ApplicationSelectionListCategoryUniqueValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (!(Context.DataSource is Composite.CompositeConfigurationViewModel categoryViewModel))
            {
                // Without that view model as the data source, every value fails, with no message.
                return new ValidationResult(false, null);
            }

            if (categoryViewModel.IsDuplicateName(value as ApplicationSelectionListCategory))
            {
                return new ValidationResult(false, Resource.SelectionListAlreadyAddedError);
            }

            return ValidationResult.ValidResult;
        }

    }
}
