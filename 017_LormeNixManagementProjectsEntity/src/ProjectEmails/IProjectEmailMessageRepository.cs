/*
 * Declares storage and lookup of project email messages, grouped into conversations and tied to an
 * owner given as a long id plus BusinessObjectType.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
	using LormeNix.Administration.BusinessEntities.TrackingPoints;

	public interface IProjectEmailMessageRepository
	{
		void AddMessage(ProjectEmailMessage message);

		void AddMessages(IEnumerable<ProjectEmailMessage> messages);

		/// <summary>
		/// Returns whether the conversation exists and reports its owner through out parameters; C#
		/// requires an implementation to assign both even when it returns false.
		/// </summary>
		bool CheckConversationExists(string conversationId, out long ownerId, out BusinessObjectType ownerType);

		bool CheckMessageExists(string messageId);

		int GetUnreadMessageCount(long ownerId, BusinessObjectType ownerType, Guid employeeId);

		/// <summary>
		/// Each element is a named tuple pairing a ConversationId string with a collection of
		/// messages.
		/// </summary>
		IEnumerable<(string ConversationId, IEnumerable<ProjectEmailMessage> Messages)> GetMessageThreads(long ownerId, BusinessObjectType ownerType);

		void MarkMessageAsRead(Guid projectEmailMessageId, Guid employeeId);
	}
}
