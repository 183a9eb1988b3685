/*
 * Sends notification emails without blocking the caller. The instance method reads the most recent
 * security settings for sender, display name, recipients and mail server, then hands them to the
 * static method. The static method validates the inputs, returns silently when no recipients or
 * server are configured, and queues the real send on the thread pool. Any exception in the
 * background send is logged together with every input instead of being thrown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Email;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic
{
    public class NotificationEmailHelper
    {
        /// <summary>
        /// Used only to look up the security settings on each send.
        /// </summary>
        private readonly IDataContext _context;

        public NotificationEmailHelper(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
        }

        /// <summary>
        /// The settings are read on every call, so a change in them applies to the next email.
        /// </summary>
        internal void SendNotificationEmail(bool isHtml, string subject, string content)
        {
            var securityApplicationSettings = BCHelper.GetBC<SecuritySettingsBC, SecuritySettings>(_context).GetMostRecent();

            SendNotificationEmail(isHtml,
                securityApplicationSettings.SenderEmailAddress,
                securityApplicationSettings.SenderDisplayName,
                securityApplicationSettings.EmailAddressesForNotification,
                subject,
                content,
                securityApplicationSettings.EmailServer);
        }

        public static void SendNotificationEmail(bool isHtml, string fromAddress, string displayName, IEnumerable<string> toAddresses,
            string subject, string body, string emailServer)
        {
            // Only a null sender throws. An empty sender string passes this check.
            if (fromAddress == null)
            {
                throw new ArgumentException("FromAddress, Email Server has to be supplied!");
            }

            // Missing recipients or a missing server end the call with no email and no log entry.
            if ((toAddresses == null) || (toAddresses.Count() == 0) || (string.IsNullOrEmpty(emailServer)))
            {
                return;
            }

            // The caller gets no result and no exception back. The lambda captures toAddresses, so
            // a lazily built sequence is enumerated again on the worker thread.
            ThreadPool.QueueUserWorkItem(x => SendNotificationEmailInternal(isHtml, fromAddress, displayName, toAddresses, subject, body, emailServer));
        }

        private static void SendNotificationEmailInternal(bool isHtml, string fromAddress, string displayName, IEnumerable<string> toAddresses,
                  string subject, string body, string emailServer)
        {
            try
            {
                // No attachments and no second address list are passed, and the SMTP configuration
                // sets only the server name.
                EmailHelper.Send(isHtml, fromAddress, displayName, toAddresses, subject, body, new SmtpClientConfig{ServerName = emailServer}, (IEnumerable<FileInfo>)null, (IEnumerable<string>)null);
            }
            catch (Exception ex)
            {
                // Every exception is caught here, because an unhandled exception on a thread-pool
                // thread would end the process.
                var paras = new Dictionary<string, object>();
                paras.Add("Exception", ex);
                paras.Add("isHtml", isHtml);
                paras.Add("fromAddress", fromAddress);
                paras.Add("displayName", displayName);
                paras.Add("toAddresses", toAddresses);
                paras.Add("subject", subject);
                paras.Add("body", body);
                paras.Add("emailServer", emailServer);
                SuiteLogger.Instance.WriteError("Error in sending email", paras);
            }
        }
    }
}
