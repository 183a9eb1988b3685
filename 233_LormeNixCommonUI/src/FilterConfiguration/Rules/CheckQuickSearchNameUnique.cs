/*
 * Validation rule that a quick search being edited has a name not already in use. It asks
 * QueryManagerBC, resolved through ManagerBCMapper, on every validation.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration.Rules
{
    public class CheckQuickSearchNameUnique : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            if (Context.DataSource is QuickSearchWindowViewModel)
            {
                QuickSearchWindowViewModel viewModel = (QuickSearchWindowViewModel)Context.DataSource;

                QueryManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();

                // The check is made on ClonedSelectedSavedQuickSearch; a data source that is not a
                // QuickSearchWindowViewModel skips it and passes.
                if (!managerBC.IsQueryNameUnique(viewModel.ClonedSelectedSavedQuickSearch))
                {
                    return new ValidationResult(false, Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
