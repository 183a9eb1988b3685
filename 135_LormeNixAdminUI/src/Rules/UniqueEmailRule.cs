/*
 * Rejects an empty email, or one already present in the registered emails exposed by the data item
 * when that item implements IRegisteredEmails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Admin.UI.Dialogs;

namespace LormeNix.Admin.UI.Rules
{
    public class UniqueEmailRule : RuleBase 
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var emails = GetEmailsAlreadyRegistered();
            // A data item without registered emails is treated as an empty list, so only the
            // empty-input check can fail.
            if(emails == null)
            {
                emails = new string[0];
            }
            var emailText = value as string;

            if (string.IsNullOrEmpty(emailText))
            {
                return new ValidationResult(false, Message);
            }

            // Matching is exact and case-sensitive. FirstOrDefault gives null when nothing
            // matches, which means the email is new.
            var alreadyExists = emails.FirstOrDefault(em => em.Equals(emailText));
            if (alreadyExists == null)
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, Message);
        }

        private IEnumerable<string> GetEmailsAlreadyRegistered()
        {
            var emails = (DataItem as IRegisteredEmails);
            if (emails == null)
            {
                return null;
            }

            return emails.RegisteredEmails;
        }

    }
}
