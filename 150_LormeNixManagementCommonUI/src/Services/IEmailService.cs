namespace LormeNix.Management.Common.UI.Services
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	using LormeNix.Administration.BusinessEntities.TrackingPoints;
	using LormeNix.Foundation.Validation;
	using LormeNix.Management.Common.UI.DisplayModels;

	public interface IEmailService
	{
		event EventHandler MessageMarkedAsRead;

		/// <summary>
		/// If there are configuration errors, it will throw up a message box to the user and return false.
		/// Otherwise, if everything is OK, it will return true.
		/// </summary>
		/// <param name="callerContext">This parameter should pass the appropriate context for
		/// what the client is trying to do. This allows deeper information to be logged to
		/// help provide an understanding how an end-user could encounter the error. </param>
		/// <returns>True if there are no configuration errors. Otherwise it will return false.</returns>
		bool CheckIfConfigured(string callerContext = null);

		/// <summary>
		/// The following members are scoped by owner id together with owner type, so an id alone
		/// does not identify the owner.
		/// </summary>
		Task<IReadOnlyCollection<DisplayEmailContact>> GetContacts();
		string GetEmailTabHeader(long ownerId, BusinessObjectType ownerType);
		Task<IReadOnlyCollection<DisplayEmailThread>> GetEmailThreads(long ownerId, BusinessObjectType ownerType);
		int GetUnreadMessageCount(long ownerId, BusinessObjectType ownerType);

		/// <summary>
		/// Takes any number of message ids. MessageMarkedAsRead reports the change.
		/// </summary>
		void MarkMessagesAsRead(params Guid[] projectEmailMessageIds);

		void Print(DisplayEmailThread thread);

		/// <summary>
		/// The returned rule describes a failure when a reply or new email cannot be sent.
		/// </summary>
		Task<BrokenRule> ReplyTo(DisplayEmailMessage emailMessage);

		Task<BrokenRule> SendNewEmail(string jobReference, long ownerId, BusinessObjectType ownerType);
	}
}
