/*
 * Rejects a standard item list name that exactly equals the name of another list in the view
 * model's item list view.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Admin.UI.FacilityConfig.Products;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class StandardItemListNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;

            StandardItemListsViewModel viewModel = Context.DataSource as StandardItemListsViewModel;
            if (viewModel != null)
            {
                string newListName = value.ToString();

                foreach (FacilityItemList itemList in viewModel.ItemListsView)
                {
                    // "Another list" means any list that is not the same reference as the selected
                    // one. Names use ordinal, case-sensitive equality, so "Tools" and "tools" do
                    // not clash.
                    if (itemList != viewModel.SelectedItemList && itemList.Name == newListName)
                    {
                        result = new ValidationResult(false, Message);
                        // The first clash settles the result, so the loop stops.
                        break;
                    }
                }
            }

            return result;
        }
    }
}
