namespace LormeNix.Management.Common.UI.Services
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Foundation.UI.Controls;
	using LormeNix.Foundation.Validation;
	using LormeNix.Management.Common.UI.DisplayModels;

	/// <summary>
	/// The project e-mail service the projects shells (parts 156, 182) register. The mail account
	/// it would read and send through, and the store of the project e-mail threads, are set up by
	/// none of the suite's files; this is the plainest form its callers imply: the service counts
	/// as not configured, so the check tells the user and refuses, there are no contacts, threads
	/// or unread messages, the tab keeps its plain header, and a reply or new e-mail is refused
	/// with a broken rule.
	/// </summary>
	public class EmailService : IEmailService
	{
		private const string NotConfiguredMessage = "E-mail is not configured: no mail account is set up for project e-mails.";

		public event EventHandler MessageMarkedAsRead;

		public bool CheckIfConfigured(string callerContext = null)
		{
			MessageBoxEx.ShowErrorMessage(NotConfiguredMessage);
			return false;
		}

		public Task<IReadOnlyCollection<DisplayEmailContact>> GetContacts()
		{
			return Task.FromResult<IReadOnlyCollection<DisplayEmailContact>>(new List<DisplayEmailContact>());
		}

		/// <summary>
		/// Null: the owner has no unread messages to show in the header, so the caller keeps its
		/// plain e-mail tab header.
		/// </summary>
		public string GetEmailTabHeader(long ownerId, BusinessObjectType ownerType)
		{
			return GetUnreadMessageCount(ownerId, ownerType) > 0 ? string.Format("({0})", GetUnreadMessageCount(ownerId, ownerType)) : null;
		}

		public Task<IReadOnlyCollection<DisplayEmailThread>> GetEmailThreads(long ownerId, BusinessObjectType ownerType)
		{
			return Task.FromResult<IReadOnlyCollection<DisplayEmailThread>>(new List<DisplayEmailThread>());
		}

		/// <summary>
		/// The owner's unread messages: with no mail account none was received.
		/// </summary>
		public int GetUnreadMessageCount(long ownerId, BusinessObjectType ownerType)
		{
			return 0;
		}

		/// <summary>
		/// Marks the messages read and tells the listeners; with no messages received there is
		/// nothing to mark, so only a call that names messages is told.
		/// </summary>
		public void MarkMessagesAsRead(params Guid[] projectEmailMessageIds)
		{
			if (projectEmailMessageIds == null || projectEmailMessageIds.Length == 0)
			{
				return;
			}

			MessageMarkedAsRead?.Invoke(this, EventArgs.Empty);
		}

		public void Print(DisplayEmailThread thread)
		{
			if (thread == null)
			{
				throw new ArgumentNullException(nameof(thread));
			}

			MessageBoxEx.ShowErrorMessage(NotConfiguredMessage);
		}

		public Task<BrokenRule> ReplyTo(DisplayEmailMessage emailMessage)
		{
			return Task.FromResult(new BrokenRule(NotConfiguredMessage) { IsMessage = true });
		}

		public Task<BrokenRule> SendNewEmail(string jobReference, long ownerId, BusinessObjectType ownerType)
		{
			return Task.FromResult(new BrokenRule(NotConfiguredMessage) { IsMessage = true });
		}
	}
}
