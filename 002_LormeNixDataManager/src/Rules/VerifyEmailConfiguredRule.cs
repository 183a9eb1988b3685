using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// Validate if email address has been mentioned and whether email has been configured to send a notification mail.
    /// </summary>
    public class VerifyEmailConfiguredRule : RuleBase
    {
        /// <summary>
        /// Verify if email addresses have been mentioned and email has been configured to send a notification mail.
        /// </summary>
        /// <param name="value">The Email Addresses value</param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // An empty or whitespace-only address list passes. SMTP only matters when someone is
            // to be notified.
            if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                var dataManagerSettings = DataManagerSettings.Get();

                // Only the presence of a server name is checked, not whether the server can be
                // reached.
                if (string.IsNullOrWhiteSpace(dataManagerSettings.SmtpServer))
                {
                    return new ValidationResult(false, Message);
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
