/*
 * Validates text as one or more email addresses separated by commas or semicolons, parsing each
 * piece with MailAddress; null counts as valid.
 */
using System;
using System.Net.Mail;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.DataManager.Rules
{
    public class ValidEmailAddressRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string rawEmailAddresssStr = value.ToString();
                string[] delimiters = {",", ";"};

                //  Break email addresss into a string list using the delimiters.

                string[] mailList = rawEmailAddresssStr.Split(delimiters, StringSplitOptions.None);

                // The first address that fails to parse stops the loop; its exception is logged
                // without a message box and the rule's Message is returned as the error.
                try
                {
                    foreach (string address in mailList)
                    {
                        MailAddress _ = new MailAddress(address);
                    }
                }
                catch (Exception ex)
                {
                    //  Problem with one of the email addresses

                    DataManagerBC.Instance.HandleException(ex, showMessageBox:false);
                    return new ValidationResult(false, Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
