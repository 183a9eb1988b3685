/*
 * Checks that the rate group held by the rate group view model is unique. The transaction manager
 * runs the rate group business component's uniqueness custom function to decide it.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class RateGroupUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            RateGroupViewModel rateGroupViewModel = Context.DataSource as RateGroupViewModel;

            if (rateGroupViewModel != null)
            {
                if (rateGroupViewModel.RateGroup != null)
                {
                    // The custom function receives the whole rate group entity, not the typed
                    // value, and returns a boxed bool. False means a clash, which produces the
                    // invalid result.
                    if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(RateGroupBC.CustomFunction.CheckRateGroupUnique, typeof(RateGroup), new object[] { rateGroupViewModel.RateGroup }))
                    {
                        result = new ValidationResult(false, Message);
                    }
                }
            }

            return result;
        }
    }
}
