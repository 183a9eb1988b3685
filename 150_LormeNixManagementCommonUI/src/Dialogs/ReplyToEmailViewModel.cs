/*
 * Prepares a reply-email dialog. It copies the original message's To and Cc recipients into the
 * address lines and allows sending only once the body has text.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.Services;
using System.Text;

namespace LormeNix.Management.Common.UI.Dialogs
{
    public sealed class ReplyToEmailViewModel : BaseSendEmailViewModel
    {
        #region Constructors
        public ReplyToEmailViewModel(ICommonDialogService dialogService, IEmailService emailService, IExtensionInfoManager extensionInfoManager, DisplayEmailMessage inReplyTo) : base(dialogService, emailService, extensionInfoManager)
        {
            this.InReplyTo = inReplyTo;
            ToLine = CreateAddressLine(inReplyTo.ToRecipients);
            CcLine = CreateAddressLine(inReplyTo.CcRecipients);
        }
        #endregion

        #region Properties
        public DisplayEmailMessage InReplyTo { get; }
        #endregion

        /// <summary>
        /// A body that is empty or only whitespace keeps sending disabled.
        /// </summary>
        protected override bool CanSend()
        {
            return !string.IsNullOrWhiteSpace(Body);
        }

        /// <summary>
        /// Joins addresses as "a; b; " with a separator after every entry, trailing one included;
        /// an empty list gives an empty string.
        /// </summary>
        private string CreateAddressLine(IEnumerable<DisplayEmailAddress> addresses)
        {
            var builder = new StringBuilder();

            foreach (var address in addresses)
            {
                builder.Append(address.EmailAddress + "; ");
            }
            return builder.ToString();
        }
    }
}
