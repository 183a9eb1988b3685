/*
 * Checks that the rate type held by the rate type view model is unique. The transaction manager
 * runs the rate type business component's uniqueness custom function to decide it.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessLogic.OperationsCostsManagement;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class RateTypeUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            RateTypeViewModel rateTypeViewModel = Context.DataSource as RateTypeViewModel;
            if (rateTypeViewModel != null)
            {
                if (rateTypeViewModel.RateType != null)
                {
                    // The custom function receives the whole rate type entity, not the typed
                    // value, and returns a boxed bool. False means a clash, which produces the
                    // invalid result.
                    if (!(bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(RateTypeBC.CustomFunction.CheckRateTypeUnique, typeof(RateType), new object[] { rateTypeViewModel.RateType }))
                    {
                        result = new ValidationResult(false, Message);
                    }
                }
            }

            return result;
        }
    }
}
