/*
 * Validates an aggregate row only when it is selected and has a Set, checking its
 * TotalAggregationQty against a minimum taken from its own Quantity.
 */
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Projects.UI.Shared.AggregationRules;
using LormeNix.Projects.UI.Items.UserControls;
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Items
{
	public class CheckAggregationQuantityIsGreaterRule : RangeRule
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			var aggregateItemWrapper = DataItem as AggregateItemWrapper;
			if (aggregateItemWrapper != null && aggregateItemWrapper.IsSelected && aggregateItemWrapper.Set != null)
			{
				// Min is reset on every call from this row's Quantity, so rows never share a
				// bound; Quantity.Value throws if Quantity is null.
				Min = aggregateItemWrapper.Quantity.Value.ToString();
				return base.DoValidate(aggregateItemWrapper.TotalAggregationQty, cultureInfo);
			}
			return ValidationResult.ValidResult;
		}
	}
}
