namespace LormeNix.Foundation.Utilities.Email
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Mail;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The <see cref="EmailHelper"/> class helps with email related functions.
    /// </summary>
    public static class EmailHelper
    {
        /// <summary>
        /// Determines whether or not the email address is valid.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="allowMultiple">If more than one email address is allowed, whether or not the first or all email addresses is checked.</param>
        /// <returns>A value indicating whether or not the email address is valid.</returns>
        public static bool IsValidEmailAddress(string emailAddress, bool allowMultiple = false)
        {
            // Null, empty or whitespace-only input is always invalid.
            bool result = !string.IsNullOrWhiteSpace(emailAddress);

            result = result && (allowMultiple ? emailAddress.Split(new[] { ';' }) : new[] { emailAddress })
                .All(address => Regex.IsMatch(address.Trim(' '), @"^[^\s^@]+@[^\s^@]+\.[^\s^@]+$"));

            return result;
        }

        /// <summary>
        /// Sends a message using SMTP to send and the given <see cref="SmtpClientConfig" /> as the configuration of the SmtpClient.
        /// </summary>
        /// <param name="isHtml">A value inidcating whether the body of the email is HTML.</param>
        /// <param name="fromAddress">Email address to send from.  If the from address is not specified or null or empty, the one specified in <paramref name="smtpConfig"/> will be used.</param>
        /// <param name="displayName">The display name to use in the in the from field.  If null or empty the one in <paramref name="smtpConfig"/> will be used.</param>
        /// <param name="toAddresses">Email addresses to send to.  If null or empty the ones in <paramref name="smtpConfig"/> will be used.</param>
        /// <param name="subject">The subject line for the email.  If null it will be an empty string.</param>
        /// <param name="body">The email message body.  If null it will be an empty string.</param>
        /// <param name="smtpConfig">The <see cref="SmtpClient"/> configuration values.</param>
        /// <param name="attachments">An optional list of file attachments to attach to the email.  Pass in null or empty for no email attachments.</param>
        /// <param name="ccAddresses">An optional list of email addresses to send a copy to.  If null or empty the ones in <paramref name="smtpConfig"/> will be used.</param>
        public static void Send(bool isHtml, string fromAddress, string displayName, IEnumerable<string> toAddresses, string subject, string body, SmtpClientConfig smtpConfig, IEnumerable<FileInfo> attachments = null, IEnumerable<string> ccAddresses = null)
        {
            if(smtpConfig == null)
            {
                throw new ArgumentNullException(nameof(smtpConfig));
            } 

            // Whitespace-only counts as not specified; the same rule holds for the config's
            // FromAddress.
            bool aFromAddressHasBeenSpecified = !string.IsNullOrWhiteSpace(fromAddress);

            if (aFromAddressHasBeenSpecified == false && string.IsNullOrWhiteSpace(smtpConfig.FromAddress))
            {
                throw new Exceptions.ArgumentNullOrWhiteSpaceException(nameof(fromAddress), "A from email address must be specified either in this parameter or in the smptConfig.FromAddress.");
            }

            // Any() runs the sequence once here and again in the loop below, so it must be
            // repeatable.
            bool aToAddressHasBeenSpecified = toAddresses != null && toAddresses.Any();

            if (aToAddressHasBeenSpecified == false && !smtpConfig.ToAddresses.Any())
            {
                throw new ArgumentException("At least one email address must be specified either in this parameter or in the smtpConfig.ToAddresses.", nameof(toAddresses));
            }

            // displayName is replaced only when the caller's from address is used; otherwise the
            // config's display name applies.
            displayName = displayName ?? string.Empty;
            subject = subject ?? string.Empty;
            body = body ?? string.Empty;

            string from = aFromAddressHasBeenSpecified ? fromAddress : smtpConfig.FromAddress;
            string fromDisplayName = aFromAddressHasBeenSpecified ? displayName : smtpConfig.FromDisplayName;

            if (aToAddressHasBeenSpecified == false)
            {
                toAddresses = smtpConfig.ToAddresses;
            }

            // An empty cc list also falls back to the config's cc addresses; callers cannot send
            // with no cc when the config has some.
            if (ccAddresses == null || !ccAddresses.Any())
            {
                ccAddresses = smtpConfig.CCAddresses;
            }
            
            // Neither the client nor the message is disposed here, so attachment files stay open
            // until they are collected.
            var client = new SmtpClient(smtpConfig.ServerName, smtpConfig.ServerPortNumber);

            if (smtpConfig.IsAuthenticationRequired)
            {
                client.Credentials = new NetworkCredential(smtpConfig.UserName, smtpConfig.Password);
            }

            client.EnableSsl = smtpConfig.IsUseSSL;

            var message = new MailMessage();
            message.From = new MailAddress(from, fromDisplayName);
            foreach (string toAddress in toAddresses)
            {
                // MailAddress throws FormatException on a malformed address, and nothing is sent
                // in that case.
                message.To.Add(new MailAddress(toAddress));
            }

            foreach(string cc in ccAddresses)
            {
                message.CC.Add(new MailAddress(cc));
            }

            if (attachments != null)
            {
                foreach (FileInfo fi in attachments)
                {
                    // Refresh reloads file data so the dates copied below are current.
                    fi.Refresh();

                    // Opens the file now; it throws if the file is missing, before anything is
                    // sent.
                    var attachment = new Attachment(fi.FullName, "application/octet-stream");
                    attachment.ContentDisposition.CreationDate = fi.CreationTime;
                    attachment.ContentDisposition.ModificationDate = fi.LastWriteTime;
                    attachment.ContentDisposition.ReadDate = fi.LastAccessTime;
                    attachment.ContentDisposition.DispositionType = "attachment";
                    message.Attachments.Add(attachment);
                }
            }

            message.Subject = subject;
            message.IsBodyHtml = isHtml;
            message.Body = body;

            // Sends synchronously and throws SmtpException on failure.
            client.Send(message);
        }
    }
}
