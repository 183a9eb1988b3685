/*
 * Validation rule that fails when any calculated value among the working query's properties has an
 * expression that is blank or cannot be parsed as DevExpress filter criteria. Queries without
 * calculated values, and data sources other than QueryBuilderViewModel, pass.
 */
using DevExpress.Xpf.Editors.Helpers;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Shared.FilterConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Resources;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration.Rules
{
    public class CheckQueryModelCalculatedValueIsValidRule : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;

            if (Context.DataSource is QueryBuilderViewModel)
            {
                QueryBuilderViewModel viewModel = (QueryBuilderViewModel)Context.DataSource;

                IPropertyMetadata[] propertyMetadatas = viewModel.WorkingQueryPacket.QueryProperties.Select(x => x.BusinessProperty).ToArray();
                var calculatedValues = propertyMetadatas.OfType<ICalculatedValue>();
                foreach (ICalculatedValue calculatedValue in calculatedValues)
                {
                    // CriteriaOperator.TryParse returns null when the text does not parse. The
                    // first bad expression ends the check with the rule's Message, so later ones
                    // are not examined.
                    if (string.IsNullOrWhiteSpace(calculatedValue.Expression)
                        || DevExpress.Data.Filtering.CriteriaOperator.TryParse(calculatedValue.Expression) == null)
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return result;
        }
    }
}
