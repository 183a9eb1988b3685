using LormeNix.Common.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// IExchangeWebServiceSettings
	/// </summary>
	public interface IExchangeWebServiceSettings : ICloneable
	{
		#region properties

		/// <summary>
		/// The e-mail account domain.
		/// </summary>
		string Domain { get; set; }

		/// <summary>
		/// The e-mail account address.
		/// </summary>
		string EmailAddress { get; set; }

		/// <summary>
		/// The encrypted password for the email account.
		/// </summary>
		string EncryptedPassword { get; set; }

		/// <summary>
		/// The EWS Server configuration setting.
		/// </summary>
		EmailServerType ExchangeVersion { get; set; }

		/// <summary>
		/// Controls verbose debugging which logs serialized requests that are sent to the Exchange server.
		/// Debugger must be listening for output to log directory set in diagnostic host file.
		/// </summary>
		bool IsLoggingEnabled { get; set; }

		/// <summary>
		/// Indicates if email messages should be marked as read after being downloaded.
		/// </summary>
		bool MarkEmailsAsRead { get; set; }

		/// <summary>
		/// The maximum number of messages that will be pulled from the email account.
		/// </summary>
		int NumberOfMessagesToSearchThrough { get; set; }

		/// <summary>
		/// The service URL.
		/// </summary>
		string ServiceUrl { get; set; }

		/// <summary>
		/// The special keyword to search for in the e-mail subject line.
		/// </summary>
		string SubjectKeyword { get; set; }

		/// <summary>
		/// The local directory path to save and load the user token.
		/// </summary>
		string TokenDirectoryPath { get; set; }

		/// <summary>
		/// The e-mail account user name.
		/// </summary>
		string UserName { get; set; }

		/// <summary>
		/// Indicates if the e-mail account address should be used to authenticate the user
		/// </summary>
		bool UseEmailAddressAsCredentials { get; set; }

		#endregion

		#region Methods 

		/// <summary>
		/// Downloads the attachments for a message.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="attachmentsPath"></param>
		/// <returns></returns>
		Task DownloadAttachments(MicrosoftEmailMessage message, DirectoryPath attachmentsPath);
		/// <summary>
		/// Returns a single message by its id.
		/// </summary>
		/// <param name="messageId"></param>
		/// <returns></returns>
		MicrosoftEmailMessage GetMessage(string messageId);
		/// <summary>
		/// Returns a list of messages.
		/// </summary>
		/// <returns></returns>
		Task<IList<MicrosoftEmailMessage>> GetMessages();
		/// <summary>
		/// Gets the logged in account.
		/// </summary>
		/// <returns></returns>
		Task<string> GetSignedInIdentityAccount();
		/// <summary>
		/// Marks a list of messages as read.
		/// </summary>
		/// <param name="messages"></param>
		/// <returns></returns>
		Task MarkAsRead(IEnumerable<MicrosoftEmailMessage> messages);
		/// <summary>
		/// Sends a message.
		/// </summary>
		/// <param name="subject"></param>
		/// <param name="body"></param>
		/// <param name="toRecipients"></param>
		/// <param name="ccRecipients"></param>
		/// <param name="attachments"></param>
		/// <param name="sendToSelf"></param>
		/// <returns></returns>
		Task<MicrosoftEmailMessage> SendMessage(string subject, string body, IEnumerable<string> toRecipients, IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true);
		/// <summary>
		/// Sends a reply message.
		/// </summary>
		/// <param name="subject"></param>
		/// <param name="body"></param>
		/// <param name="originalMessageId"></param>
		/// <param name="toRecipients"></param>
		/// <param name="ccRecipients"></param>
		/// <param name="attachments"></param>
		/// <param name="sendToSelf"></param>
		/// <returns></returns>
		Task<MicrosoftEmailMessage> SendReply(string subject, string body, string originalMessageId, IEnumerable<string> toRecipients, IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true);
		/// <summary>
		/// Signs out of the authentication account.
		/// </summary>
		/// <returns></returns>
		Task SignOutOfIdentity();
		/// <summary>
		/// Signs into the authentication account.
		/// </summary>
		/// <returns></returns>
		Task<string> SignInWithIdentity();
		/// <summary>
		/// Tests the connection to the exchange mail server.
		/// </summary>
		/// <returns></returns>
		Task<(bool CanConnect, string ErrorMessage)> TestConnection();
		#endregion
	}
}
