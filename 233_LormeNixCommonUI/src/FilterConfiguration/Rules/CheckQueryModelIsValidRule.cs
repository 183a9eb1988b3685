/*
 * Validation rule that a query builder packet has at least one selected property and passes
 * MetadataParser's syntax check. The selection check runs first, so the parser never sees a packet
 * with nothing selected.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.Metadata;
using LormeNix.Common.UI.Shared.FilterConfiguration;
using LormeNix.Foundation.PluginsAPI.BusinessEntities;
using LormeNix.Foundation.PluginsAPI.EntityKeys.Constants;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.Resources;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration.Rules
{
    public class CheckQueryModelIsValidRule : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;

            if (Context.DataSource is QueryBuilderViewModel)
            {
                QueryBuilderViewModel viewModel = (QueryBuilderViewModel)Context.DataSource;

                // One property with IsSelected is enough; an empty property list also fails here.
                if (!viewModel.WorkingQueryPacket.QueryProperties.Any(qp => qp.IsSelected))
                {
                    result = new ValidationResult(false, Message);
                }
                else
                {
                    // The outcome depends on whether IsValidPacket throws. An
                    // InvalidSyntaxException marks the packet invalid, and any other exception
                    // propagates out of DoValidate.
                    try
                    {
                        MetadataParser.IsValidPacket(viewModel.WorkingQueryPacket);
                    }
                    catch (InvalidSyntaxException)
                    {
                        result = new ValidationResult(false, Message);
                    }
                }
            }

            return result;
        }
    }
}
