/*
 * Validation rule for the query builder: a gadget filter shown as anything other than a grid, map
 * or production view must have at least two query properties. Any other data source or filter type
 * passes.
 */
using DevExpress.Xpf.Editors.Helpers;
using LormeNix.Common.UI.Shared.FilterConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration.Rules
{
    public class CheckQueryGraphProperties : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;

            if (Context.DataSource is QueryBuilderViewModel)
            {
                QueryBuilderViewModel queryBuilderViewModel = (QueryBuilderViewModel)Context.DataSource;

                // The count includes every query property, selected or not. For example, a gadget
                // of another display type with one property fails with the rule's Message, while
                // one with two passes.
                if (((BusinessEntities.FilterConfiguration.Query)queryBuilderViewModel.QueryModel).FilterType == BusinessEntities.FilterConfiguration.FilterType.Gadget &&
                    queryBuilderViewModel.QueryModel.GadgetModel.GadgetDisplayType != BusinessEntities.FilterConfiguration.GadgetType.Grid &&
                    queryBuilderViewModel.QueryModel.GadgetModel.GadgetDisplayType != BusinessEntities.FilterConfiguration.GadgetType.Map &&
                    queryBuilderViewModel.QueryModel.GadgetModel.GadgetDisplayType != BusinessEntities.FilterConfiguration.GadgetType.Production &&
                    queryBuilderViewModel.WorkingQueryPacket.QueryProperties.Count < 2)
                {
                    result = new ValidationResult(false, Message);
                }
            }

            return result;
        }
    }
}
