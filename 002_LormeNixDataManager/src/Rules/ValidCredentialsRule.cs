/*
 * Checks the user name and password held by a PasswordPromptViewModel data source against Windows
 * accounts, trying the domain first and then the local machine. A blank UserId, a different data
 * source, or credentials that both contexts reject all fail with the rule's Message.
 */
using System.DirectoryServices.AccountManagement;
using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    public class ValidCredentialsRule : RuleBase
    {
        #region Public Methods

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (Context.DataSource is PasswordPromptViewModel viewModel && !string.IsNullOrWhiteSpace(viewModel.UserId))
            {
                // A PrincipalException from the domain attempt, such as when no domain can be
                // contacted, is swallowed so that the machine account store is still tried.
                try
                {
                    using (var domainContext = new PrincipalContext(ContextType.Domain))
                    {
                        if (domainContext.ValidateCredentials(viewModel.UserId, viewModel.Password))
                        {
                            return ValidationResult.ValidResult;
                        }
                    }
                }
                catch (PrincipalException)
                {
                }

                // This runs after the domain rejects the credentials or throws. Exceptions from
                // this machine check are not caught here.
                using (var localContext = new PrincipalContext(ContextType.Machine))
                {
                    if (localContext.ValidateCredentials(viewModel.UserId, viewModel.Password))
                    {
                        return ValidationResult.ValidResult;
                    }
                }
            }

            return new ValidationResult(false, Message);
        }

        #endregion
    }
}
