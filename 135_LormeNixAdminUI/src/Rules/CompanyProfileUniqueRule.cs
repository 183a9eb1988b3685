using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Companies;
using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for checking that company is unique in the database.
    /// </summary>
    public class CompanyProfileUniqueRule : RuleBase
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture information.</param>
        /// <returns>ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // The check passes when the data source is not a company profile tab or the tab has no
            // profile loaded.
            ValidationResult result = ValidationResult.ValidResult;

            if (Context.DataSource is CompanyProfileTabViewModel companyProfileTabViewModel)
            {
                // Uniqueness is decided by the service against the whole profile, not by the bound
                // value alone.
                InquiriesQuotesOrdersService inquiriesQuotesOrdersService = new InquiriesQuotesOrdersService();
                if (companyProfileTabViewModel.CompanyProfile != null && !inquiriesQuotesOrdersService.IsCompanyProfileUnique(companyProfileTabViewModel.CompanyProfile))
                {
					result = new ValidationResult(false, Message);			
				}
            }

            return result;
        }
    }
}
