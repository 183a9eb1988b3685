/*
 * Fails when a tax rate group is assigned more than once across OtherTaxRateGroups of the group
 * shown in the details view model. Matches are counted by ManagerBC identity against the value
 * being validated.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
	public class AssignedTaxRateGroupUniqueValidationRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			// The cast throws if the data source is not a TaxRateGroupDetailsViewModel.
			var source = (TaxRateGroupDetailsViewModel)Context.DataSource;

			var count = 0;
			foreach (var item in source.TaxRateGroup.OtherTaxRateGroups)
			{
				if (ManagerBCHelper.HasSameIdentity(item.AssignedTaxRateGroup, value))
					count++;

				// One match is allowed. Counting stops at the second match, because any count
				// above one gives the same failure.
				if (count > 1)
					break;
			}

			if (count > 1)
			{
				return new ValidationResult(false, Message);
			}

			return ValidationResult.ValidResult;
		}

		/// <summary>
		/// Reports every pair of values as different, whatever they hold.
		/// </summary>
		public override bool HasSameValue(object value1, object value2)
		{
			return false;
		}
	}
}
