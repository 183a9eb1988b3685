/*
 * Blocks making a business inactive while the back end reports data that needs it to stay active.
 * An active business always passes. An inactive one is checked through a BusinessBC custom
 * function, called with the business Id.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class BusinessActiveRequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var model = (BusinessOverviewViewModel)Context.DataSource;

            // No server call is made when the status is Active. Only a business that is not active
            // needs the linked-data check.
            if (model.Business.Active == ActiveStatus.Active)
                return ValidationResult.ValidResult;

            // The custom function returns true when the business must stay active. Its Id is read
            // after casting model.Business to Business.
            var hasLinkedData = TransactionManager.DefaultInstance
                .ExecuteCustomFunction<bool, Business>(
                    BusinessBC.CustomFunction.IsBusinessActiveRequired,
                    ((Business)model.Business).Id
                );

            // A true result keeps the business from going inactive, so validation fails with the
            // rule's message.
            if (hasLinkedData)
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
