/*
 * Fails validation with the rule's Message when a Query being saved from a
 * QuickSearchWindowViewModel has a name that QueryManagerBC reports as not unique. The validated
 * value itself is ignored; the rule reads the Query from the SaveAsDialogViewModel in
 * Context.DataSource.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.UI.Dialogs.Rules
{
    public class CheckSaveAsNameUnique : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (Context.DataSource is SaveAsDialogViewModel)
            {
                SaveAsDialogViewModel viewModel = (SaveAsDialogViewModel)Context.DataSource;
                object model = viewModel.SaveAsObject;
     
                // Any other data source, model type or originating view model passes validation.
                if (model is Query && viewModel.SaveAsableObject is QuickSearchWindowViewModel)
                {
                    var mgr = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
                    if (!mgr.IsQueryNameUnique((Query)model))
                            return new ValidationResult(false, this.Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
