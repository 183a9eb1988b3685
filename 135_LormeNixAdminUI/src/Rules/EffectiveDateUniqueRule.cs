/*
 * Rejects an effective date when the rate group's EffectiveDates holds two or more entries on the
 * same calendar day as the value. Days are compared as short-date strings, so the time of day is
 * ignored.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationCostsManagement;
using LormeNix.Foundation.UI.Validation.Rules;
using System;

namespace LormeNix.Admin.UI.Rules
{
	public class EffectiveDateUniqueRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			var response = ValidationResult.ValidResult;
			var rateGroupViewModel = Context.DataSource as RateGroupViewModel;
			// Values that are not a boxed DateTime, or a missing view model or rate group, pass.
			if (rateGroupViewModel != null && rateGroupViewModel.RateGroup != null && value != null && value.GetType() == typeof(DateTime))
			{
				var newItem = (DateTime)value;
				// The first matching entry is tolerated; a second match fails. For example, the
				// list [1 Mar, 5 Mar, 1 Mar] with value 1 Mar fails on the third entry.
				bool bFirstOccurrenceFound = false;

				foreach (RateGroupEffectiveDate item in rateGroupViewModel.RateGroup.EffectiveDates)
				{
					if (!bFirstOccurrenceFound)
					{
						if (item.EffectiveDate.ToShortDateString() == newItem.ToShortDateString())
						{
							bFirstOccurrenceFound = true;
						}
					}
					else
					{
						if (item.EffectiveDate.ToShortDateString() == newItem.ToShortDateString())
						{
							response = new ValidationResult(false, Message);
							break;
						}
					}
				}
			}

			return response;
		}

		/// <summary>
		/// Reports any two values as different, whatever they hold.
		/// </summary>
		public override bool HasSameValue(object value1, object value2)
		{
			return false;
		}
	}
}
