/*
 * Keeps the email threads of one business object and the tab header that shows them. ReloadService
 * fetches the threads for a database id and type and remembers that pair. Whenever the email
 * service reports a message marked as read, the header is rebuilt for the remembered pair.
 * Changing SelectedThread marks the unread messages of the thread being left as read, both through
 * the email service and on the display models. Print, ReplyTo and SendEmail pass their request to
 * the email service after guarding against null or blank input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Fusion.Resources;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Foundation.Validation;

namespace LormeNix.Management.Projects.UI.Services
{
    public class ProjectEmailService : BaseProjectService, IProjectEmailService
    {
        private readonly IEmailService _emailService;
        private string _tabName = Resource.TabHeader_ProjectEmails;
        private DisplayEmailThread _selectedThread;
        /// <summary>
        /// Kept by ReloadService so the read-event handler can rebuild the header. They keep their
        /// defaults until a reload arrives with both a database id and a type.
        /// </summary>
        private long _databaseId;
        private BusinessObjectType _type;

        public ProjectEmailService(ISaveAndLoadService saveAndLoadService, IEmailService emailService) : base(saveAndLoadService)
        {
            _emailService = emailService;
            // The handler rebuilds the tab header for the last loaded object.
            _emailService.MessageMarkedAsRead += EmailService_MessageMarkedAsRead;
        }

        public EnhancedObservableCollection<DisplayEmailThread> EmailThreads { get; } = new();

        public DisplayEmailThread SelectedThread
        {
            get => _selectedThread;
            set
            {
                DisplayEmailThread previousThread = _selectedThread;
                _selectedThread = value;
                // Only the thread being left is processed. A null previous thread, or one without
                // unread messages, returns early, so a thread is not marked read until the user
                // moves away from it.
                if (previousThread?.HasUnreadMessages != true)
                {
                    return;
                }

                // Materialised so that the ids sent to the email service and the messages flagged
                // below are the same set.
                List<DisplayEmailMessage> unreadMessages = previousThread.Messages.Where(x => !x.IsRead).ToList();
                _emailService.MarkMessagesAsRead(unreadMessages.Select(x => x.Id).ToArray());
                foreach (DisplayEmailMessage unreadMessage in unreadMessages)
                {
                    unreadMessage.IsRead = true;
                }
            }
        }

        public string TabName
        {
            get => _tabName;
            private set => Set(ref _tabName, value);
        }

        public void Print(DisplayEmailThread thread)
        {
            if (thread is not null)
            {
                _emailService.Print(thread);
            }
        }

        /// <summary>
        /// If either value is null, the current tab name stays as it is.
        /// </summary>
        public void RefreshTabName(long? databaseId, BusinessObjectType? type)
        {
            if (databaseId is not null && type is not null)
            {
                TabName = _emailService.GetEmailTabHeader(databaseId.Value, type.Value);
            }
        }

        public async Task Reload(long? databaseId, BusinessObjectType? businessObjectType) => await Reload(null, databaseId, businessObjectType);

        public async Task<BrokenRule> ReplyTo(DisplayEmailMessage message)
        {
            // Null is returned both when the message is null and when the email service reports no
            // broken rule, so the caller cannot tell a skipped reply from a successful one.
            BrokenRule broken = null;
            if (message is not null)
            {
                broken = await _emailService.ReplyTo(message);
            }

            return broken;
        }

        public async Task<BrokenRule> SendEmail(string jobReference, long ownerId, BusinessObjectType ownerType)
        {
            BrokenRule broken = null;
            // A null or blank job reference sends nothing and returns null.
            if (!string.IsNullOrWhiteSpace(jobReference))
            {
                broken = await _emailService.SendNewEmail(jobReference, ownerId, ownerType);
            }

            return broken;
        }

        protected override async Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            if (databaseId is not null && type is not null)
            {
                IReadOnlyCollection<DisplayEmailThread> result = await _emailService.GetEmailThreads(databaseId.Value, type.Value);
                EmailThreads.Reset(result);
                _databaseId = databaseId.Value;
                _type = type.Value;
            }
            else
            {
                // Only the threads are cleared; the remembered database id and type keep their
                // earlier values.
                EmailThreads.Clear();
            }
        }

        private void EmailService_MessageMarkedAsRead(object sender, EventArgs e)
        {
            RefreshTabName(_databaseId, _type);
        }
    }
}
