/*
 * Holds a read-only list of email threads that can be reloaded asynchronously, extended with a new
 * thread built from a message and a job reference, and marked as read by message ids.
 */
namespace LormeNix.Management.Common.UI.Services
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	using LormeNix.Management.Common.UI.DisplayModels;
	using LormeNix.ProjectManagement.BusinessEntities.IntegrationMessaging;

	public interface IEmailThreadDataProvider
	{
		IReadOnlyList<DisplayEmailThread> DisplayEmailThreads { get; }

		Task ReloadThreads();
		DisplayEmailThread CreateNewThread(IEmailMessageShell newEmailMessage, string jobReference);
		void MarkMessagesAsRead(params Guid[] projectEmailMessageIds);
	}
}
