using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails
{
    /// <summary>
    /// The e-mail messages of projects, order transactions and structures, stored in a
    /// ProjectEmailDataContext (the Exchange e-mail synchronizer of part 153 adds them).
    /// </summary>
    public sealed class ProjectEmailMessageRepository : BaseRepository<ProjectEmailDataContext>, IProjectEmailMessageRepository
    {
        public ProjectEmailMessageRepository(ProjectEmailDataContext context) : base(context)
        {
        }

        public void AddMessage(ProjectEmailMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            DataContext.Messages.Add(message);
        }

        public void AddMessages(IEnumerable<ProjectEmailMessage> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }

            DataContext.Messages.AddRange(messages);
        }

        /// <summary>
        /// The owner of the conversation's first stored message.
        /// </summary>
        public bool CheckConversationExists(string conversationId, out long ownerId, out BusinessObjectType ownerType)
        {
            var owner = DataContext.Messages
                .Where(x => x.ConversationId == conversationId)
                .OrderBy(x => x.RecievedDateTime)
                .Select(x => new { x.OwnerId, x.OwnerTypeByte })
                .FirstOrDefault();

            ownerId = owner?.OwnerId ?? 0L;
            ownerType = owner != null ? (BusinessObjectType)owner.OwnerTypeByte : default(BusinessObjectType);
            return owner != null;
        }

        public bool CheckMessageExists(string messageId)
        {
            return DataContext.Messages.Any(x => x.MessageId == messageId);
        }

        /// <summary>
        /// The owner's messages with no read receipt of the employee.
        /// </summary>
        public int GetUnreadMessageCount(long ownerId, BusinessObjectType ownerType, Guid employeeId)
        {
            byte ownerTypeByte = (byte)ownerType;
            return DataContext.Messages
                .Where(x => x.OwnerId == ownerId && x.OwnerTypeByte == ownerTypeByte)
                .Count(x => !DataContext.ReadReceipts.Any(r => r.ProjectEmailMessageId == x.Id && r.EmployeeId == employeeId));
        }

        /// <summary>
        /// The owner's messages by conversation, each thread oldest message first, the threads in
        /// the order of their latest message, newest first.
        /// </summary>
        public IEnumerable<(string ConversationId, IEnumerable<ProjectEmailMessage> Messages)> GetMessageThreads(long ownerId, BusinessObjectType ownerType)
        {
            byte ownerTypeByte = (byte)ownerType;
            List<ProjectEmailMessage> messages = DataContext.Messages
                .Include(x => x.ReadReceipts)
                .Where(x => x.OwnerId == ownerId && x.OwnerTypeByte == ownerTypeByte)
                .ToList();

            return messages
                .GroupBy(x => x.ConversationId)
                .OrderByDescending(g => g.Max(x => x.RecievedDateTime))
                .Select(g => (g.Key, (IEnumerable<ProjectEmailMessage>)g.OrderBy(x => x.RecievedDateTime).ToList()))
                .ToList();
        }

        /// <summary>
        /// Adds the employee's read receipt of the message where there is none yet.
        /// </summary>
        public void MarkMessageAsRead(Guid projectEmailMessageId, Guid employeeId)
        {
            if (!DataContext.ReadReceipts.Any(r => r.ProjectEmailMessageId == projectEmailMessageId && r.EmployeeId == employeeId))
            {
                DataContext.ReadReceipts.Add(new ReadReceipt(projectEmailMessageId, employeeId));
            }
        }
    }
}
