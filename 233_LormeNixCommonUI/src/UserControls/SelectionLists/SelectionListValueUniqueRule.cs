/*
 * Validation rule that rejects a selection list value already used by another item in the
 * currently selected category, comparing trimmed text without regard to case. Date values are
 * turned into text with DateTime.ToString before comparing, and the item being edited, taken from
 * DataItem, is skipped by identity so it never clashes with itself.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.UI.UserControls.SelectionLists
{
    class SelectionListValueUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            string sValue = null;

            // If the data source is not a SelectionListsUCViewModel, nothing is checked and the
            // value passes.
            SelectionListsUCViewModel model = Context.DataSource as SelectionListsUCViewModel;
            if (model != null)
            {
                LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategory slc = model.SelectedSLC;
                if (value != null)
                {
                    if (slc.DataType == DataType.Date)
                    {
                        DateTime sD = (DateTime)value;
                        sValue = sD.ToString().Trim();
                    }
                    else
                    {
                        sValue = value.ToString().Trim();
                    }
                }
                foreach (var item in slc.ApplicationSelectionListItems)
                {
                    if (!ManagerBCHelper.HasSameIdentity(this.DataItem, item))
                    {
                        // Case-insensitive, so "Red " and "red" clash; the first clash fails with
                        // the rule's Message.
                        if (string.Compare(item.Value.Trim(), sValue, true) == 0)
                        {
                            return new ValidationResult(false, this.Message);
                        }
                    }
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
