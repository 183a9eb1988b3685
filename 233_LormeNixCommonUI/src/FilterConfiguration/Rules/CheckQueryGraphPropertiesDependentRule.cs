/*
 * Validation rule for the query builder that checks the first query property of a gadget filter
 * shown as anything other than a grid, map or production view: it must be numeric or aggregated by
 * sum or count. Other data sources, filter types and empty property lists pass.
 */
using LormeNix.Common.UI.Shared.FilterConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration.Rules
{
    public class CheckQueryGraphPropertiesDependentRule : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;

            if (Context.DataSource is QueryBuilderViewModel)
            {
                QueryBuilderViewModel queryBuilderViewModel = (QueryBuilderViewModel)Context.DataSource;

                if (((BusinessEntities.FilterConfiguration.Query)queryBuilderViewModel.QueryModel).FilterType == BusinessEntities.FilterConfiguration.FilterType.Gadget &&
                    queryBuilderViewModel.QueryModel.GadgetModel.GadgetDisplayType != BusinessEntities.FilterConfiguration.GadgetType.Grid &&
                    queryBuilderViewModel.QueryModel.GadgetModel.GadgetDisplayType != BusinessEntities.FilterConfiguration.GadgetType.Map &&
                    queryBuilderViewModel.QueryModel.GadgetModel.GadgetDisplayType != BusinessEntities.FilterConfiguration.GadgetType.Production)
                {
                    var queryProperty = queryBuilderViewModel.WorkingQueryPacket.QueryProperties.FirstOrDefault();

                    if (queryProperty != null)
                    {
                        // Calculated values report their numeric type through IsNumericType; other
                        // properties use BusinessProperty.IsNumeric.
                        var calculatedValue = queryProperty.BusinessProperty as BusinessEntities.FilterConfiguration.CalculatedValue;

                        // Example: a non-numeric first property fails unless IsSumOrCount is set,
                        // so counting it makes the query valid, and a numeric one passes either
                        // way. Only the first property is checked.
                        if ((calculatedValue != null ? calculatedValue.IsNumericType : queryProperty.BusinessProperty.IsNumeric) == false &&
                            !queryProperty.IsSumOrCount)
                        {
                            result = new ValidationResult(false, Message);
                        }
                    }
                }
            }

            return result;
        }
    }
}
