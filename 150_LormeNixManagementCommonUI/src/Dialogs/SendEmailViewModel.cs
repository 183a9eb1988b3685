/*
 * A new-email dialog view model that requires a job reference and adds an editable Subject stored
 * through the base Set helper.
 */
using System;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Common.UI.Services;

namespace LormeNix.Management.Common.UI.Dialogs
{
    public sealed class SendEmailViewModel : BaseSendEmailViewModel
    {
        private string _subject;

        public SendEmailViewModel(ICommonDialogService dialogService, IEmailService emailService, IExtensionInfoManager extensionInfoManager, string jobReference) : base(dialogService, emailService, extensionInfoManager)
        {
            // A null reference throws at construction, while an empty string is accepted.
            this.JobReference = jobReference ?? throw new ArgumentNullException(nameof(jobReference));
        }

        public string JobReference { get; }

        public string Subject 
        {
            get => _subject;
            set => Set(ref _subject, value); 
        }
    }
}
