using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Extensions.Msal;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Diagnostics;
using Task = System.Threading.Tasks.Task;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Provides access to Exchange Web Services settings to communicate with an exchange
	/// server for receiving and sending emails.
	/// <remarks>
	/// Exchange Web Services: https://docs.microsoft.com/en-us/exchange/exchange-web-services/exchange-web-services-how-to-guides
	/// Office 365 Email Access: https://docs.microsoft.com/en-us/graph/server-to-server-mail-get-started?tabs=http
	/// Microsoft Graph URL for EmailMessages: https://graph.microsoft.com/v1.0/users/{userid}/messages
	/// </remarks>
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	[Guid("65F16409-3B37-48E9-8047-A86216C1AC22")]
	public sealed class ExchangeWebServiceSettings : CacheableEntity, IExchangeWebServiceSettings, ICloneable
	{
		public ExchangeWebServiceSettings() : base(typeof(ExchangeWebServiceSettings).GUID)
		{
		}

		public static readonly string EmailsAttachmentPath = "Emails";
		private static readonly string[] _scopes = { "User.Read", "Mail.Read", "Mail.Send", "Mail.ReadWrite" };

		/// <summary>
		/// The string that is prepended to Email subjects to indicate a reply.
		/// </summary>
		private const string ReplyPrefix = "RE: ";

		/// <summary>
		/// Graph API ClientId, Tenant and Instance for current EmailAccount Configuration References
		/// </summary>
		private const string ClientId = "00000000-0000-0000-0000-000000000000";

		private const string Tenant = "common";
		private const string Instance = "https://login.microsoftonline.com/";

		/// <summary>
		/// Client cache file name for Office365 Exchange Token
		/// </summary>
		private const string TokenCacheFileName = "SapphireManagement.cache";

		/// <summary>
		/// The domain for Exchange Server login.
		/// </summary>
		private string _domain;

		/// <summary>
		/// The email address for Exchange Server login
		/// </summary>
		private string _emailAddress;

		/// <summary>
		/// The password for Exchange Server login
		/// </summary>
		private string _encryptedPassword;

		/// <summary>
		/// The flag value indicating whether requests and responses are logged to temporary files found
		/// on the local machine in the folder %LocalAppData%\Temp\Tracing\ExchangeServices.
		/// <remarks>
		/// For debugging purposes only: https://msdn.microsoft.com/en-us/library/microsoft.exchange.webservices.data.exchangeservice.tracingenabled(v=exchg.80).aspx
		/// </remarks>
		/// </summary>
		private bool _isLoggingEnabled;

		/// <summary>
		/// The flag value indicating if emails prefoming a "get" operation will be marked as read.
		/// </summary>
		private bool _markEmailsAsRead;

		/// <summary>
		/// The exchange server URL.
		/// </summary>
		private string _serviceUrl;

		/// <summary>
		/// The subject keyword.
		/// </summary>
		private string _subjectKeyword;

		/// <summary>
		/// The token directory path.
		/// </summary>
		private string _tokenDirectoryPath;

		/// <summary>
		/// The user name for Exchange Server login
		/// </summary>
		private string _userName;

		/// <summary>
		/// The flag value indicating if the server will be accessed using the user's email address as the username, instead of
		/// the username.
		/// </summary>
		private bool _useEmailAddressAsCredentials;

		/// <summary>
		/// The enum value that indicates the EWS version the server supports.
		/// </summary>
		private int _exchangeVersion = -1;

		/// <summary>
		/// The maximum number of email messages that are searched through
		/// </summary>
		private int _numberOfMessagesToSearchThrough = 100;

		/// <summary>
		/// The domain for Exchange Server login.
		/// </summary>
		public string Domain
		{
			get { return _domain; }
			set { Set(ref _domain, value, nameof(Domain)); }
		}

		/// <summary>
		/// E-mail address with which a user wants to connect to a server
		/// </summary>
		public string EmailAddress
		{
			get { return _emailAddress; }
			set { Set(ref _emailAddress, value, nameof(EmailAddress)); }
		}

		/// <summary>
		/// The encrypted password for Exchange Server login, Base64 encoded.
		/// </summary>
		public string EncryptedPassword
		{
			get { return _encryptedPassword; }
			set { Set(ref _encryptedPassword, value, nameof(EncryptedPassword)); }
		}

		/// <summary>
		/// Gets/sets the flag value indicating whether requests and responses are logged to temporary files found
		/// on the local machine in the folder %LocalAppData%\Temp\Tracing\ExchangeServices.
		/// <remarks>For debugging purposes only</remarks>
		/// </summary>
		public bool IsLoggingEnabled
		{
			get { return _isLoggingEnabled; }
			set { Set(ref _isLoggingEnabled, value, nameof(IsLoggingEnabled)); }
		}

		/// <summary>
		/// Gets/sets the flag value indicating if emails prefoming a "get" operation will be marked as read.
		/// </summary>
		public bool MarkEmailsAsRead
		{
			get { return _markEmailsAsRead; }
			set { Set(ref _markEmailsAsRead, value, nameof(MarkEmailsAsRead)); }
		}

		/// <summary>
		/// Gets/sets the maximum number of email messages that are searched through per folder
		/// </summary>
		public int NumberOfMessagesToSearchThrough
		{
			get { return _numberOfMessagesToSearchThrough; }
			set { Set(ref _numberOfMessagesToSearchThrough, value, nameof(NumberOfMessagesToSearchThrough)); }
		}

		/// <summary>
		/// The enum value that indicates the EWS version the server supports.
		/// </summary>
		public EmailServerType ExchangeVersion
		{
			get { return (EmailServerType)_exchangeVersion; }
			set { Set(ref _exchangeVersion, (int)value, nameof(ExchangeVersion)); }
		}

		/// <summary>
		/// The exchange server URL.
		/// </summary>
		public string ServiceUrl
		{
			get { return _serviceUrl; }
			set { Set(ref _serviceUrl, value, nameof(ServiceUrl)); }
		}

		/// <summary>
		/// Gets/sets the subject keyword.
		/// </summary>
		public string SubjectKeyword
		{
			get { return _subjectKeyword; }
			set { Set(ref _subjectKeyword, value, nameof(SubjectKeyword)); }
		}

		/// <summary>
		/// For Office 365 Access Tokens
		/// <remarks>
		/// Directory Path is used to provide a working directory for storing an authentication token required to connect to Graph
		/// Services for Office 365 SMTP.
		/// The location must exist and support full control by Current User and Administrators Role Service Account
		/// If set through SecuritySettings, the folder with access restrictions is provided to interprocess code.
		/// </remarks>
		/// </summary>
		public string TokenDirectoryPath
		{
			get { return _tokenDirectoryPath; }
			set { Set(ref _tokenDirectoryPath, value, nameof(TokenDirectoryPath)); }
		}

		/// <summary>
		/// user name for Exchange Server login
		/// </summary>
		public string UserName
		{
			get { return _userName; }
			set { Set(ref _userName, value, nameof(UserName)); }
		}

		/// <summary>
		/// The flag value indicating if the server will be accessed using the user's email address as the username, instead of
		/// the username.
		/// </summary>
		public bool UseEmailAddressAsCredentials
		{
			get { return _useEmailAddressAsCredentials; }
			set { Set(ref _useEmailAddressAsCredentials, value, nameof(UseEmailAddressAsCredentials)); }
		}

		/// <summary>
		/// Returns a new reference to the <see cref="object"/> that is a copy of the instance on which <see cref="Clone"/> was
		/// invoked.
		/// </summary>
		/// <returns>A new object containing a copy of the object that is being cloned.</returns>
		public override object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Office365 Exchange API replaces forward and backslashe with other chatacters for Message ID
		/// Graph API uses these forward and backslash in messages IDS
		/// </summary>
		/// <param name="messageId"></param>
		/// <returns></returns>
		public static string ToExchangeMessageId(string messageId)
		{
			// Converts a Graph-style message id to the Exchange form by mapping '_' to '+' and '-'
			// to '/'; it is the inverse of ToGraphMessageId. Null input returns null. Example:
			// "AB_c-d" becomes "AB+c/d".
			return messageId?.Replace('_', '+').Replace('-', '/');
		}

		public static string ToGraphMessageId(string messageId)
		{
			// Maps '+' to '_' and '/' to '-'. Ids that already hold '_' or '-' cannot be told
			// apart after the round trip, so both directions must stay in step.
			return messageId?.Replace('+', '_').Replace('/', '-');
		}

		/// <summary>
		/// Download and save attachments from an email message to a specified folder on local or network drive
		/// </summary>
		/// <param name="message"></param>
		/// <param name="attachmentsPath"></param>
		/// <returns></returns>
		public async Task DownloadAttachments(MicrosoftEmailMessage message, DirectoryPath attachmentsPath)
		{
			// Nothing is downloaded unless the target directory already exists; only the
			// per-sender subfolder under "Emails" is created here.
			if (!string.IsNullOrWhiteSpace(attachmentsPath?.FullPath) &&
				FileSystemLogger.Directory.Exists(attachmentsPath.FullPath, "DownloadAttachments"))
			{
				// The sender folder is the part of the address before "@". An address with no "@"
				// makes IndexOf return -1 and Substring throws; this happens outside the
				// per-attachment try blocks, so the exception reaches the caller.
				var from = FileHelper.ReplaceInvalidFileNameChars(
					message.From.Address.Substring(0, message.From.Address.IndexOf("@")), '-');

				if (message.IsOffice365)
				{
					//use Graph API
					if (message.SourceMessage is Message graphMessage && graphMessage.HasAttachments == true)
					{
						var (client, account) = await CreateGraphClient(true);
						if (account != null)
						{
							// Only file attachments with content are kept; item and reference
							// attachments are skipped. The attachments are fetched with a separate
							// request because the listed messages do not carry them.
							var attachments =
								(await client.Users[account.Id].Messages[graphMessage.Id].Attachments.Request().GetAsync()).OfType
									<Microsoft.Graph.FileAttachment>().Where(x => x.ContentBytes.Any());
							foreach (var attachment in attachments)
							{
								// Each attachment has its own try block, so one failed write is
								// logged and the remaining attachments are still saved.
								try
								{
									var directoryPath = Path.Combine(attachmentsPath.FullPath, EmailsAttachmentPath, from);
									FileSystemLogger.Directory.CreateDirectory(directoryPath, "DownloadAttachments");
									if (!string.IsNullOrEmpty(attachment.Name))
									{
										FileSystemLogger.File.WriteAllBytes(GetUniqueFilePath(directoryPath, attachment.Name),
											attachment.ContentBytes, "DownloadAttachments");
									}
								}
								catch (Exception ex)
								{
									SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
								}
							}
						}
					}
				}
				else
				{
					//User Exchange API
					var attachments =
						(message.SourceMessage as EmailMessage).Attachments.OfType<Microsoft.Exchange.WebServices.Data.FileAttachment>()
						.Where(x => !string.IsNullOrEmpty(x.Name));

					foreach (var attachment in attachments)
					{
						try
						{
							var directoryPath = Path.Combine(attachmentsPath.FullPath, EmailsAttachmentPath, from);
							FileSystemLogger.Directory.CreateDirectory(directoryPath, "DownloadAttachments");
							if (!string.IsNullOrEmpty(attachment.Name))
							{
								// Load with a path downloads the attachment content and writes it
								// straight to that file.
								attachment.Load(GetUniqueFilePath(directoryPath, attachment.Name));
							}
						}
						catch (Exception ex)
						{
							SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null for Office 365 or when the bind fails, for example when the message has
		/// been deleted. The ConversationId is requested on top of the first-class properties.
		/// </summary>
		public MicrosoftEmailMessage GetMessage(string messageId)
		{
			MicrosoftEmailMessage message = null;
			if (ExchangeVersion != EmailServerType.Office365)
			{
				//Use Exchange API
				var service = CreateExchangeService(false);
				// Every bind error is swallowed and gives a null result, so callers cannot tell a
				// deleted message from a connection or credential failure.
				try
				{
					message = new MicrosoftEmailMessage(
						EmailMessage.Bind(service, messageId, new PropertySet(BasePropertySet.FirstClassProperties,
							ItemSchema.ConversationId)));
				}
				catch
				{
					//Email was deleted	
				}
			}

			return message;
		}

		/// <summary>
		/// Both branches return at most NumberOfMessagesToSearchThrough messages. The Graph branch
		/// logs errors and returns an empty list; the EWS branch lets exceptions propagate.
		/// </summary>
		public async Task<IList<MicrosoftEmailMessage>> GetMessages()
		{
			var messages = new List<MicrosoftEmailMessage>();

			if (ExchangeVersion == EmailServerType.Office365)
			{
				//Use  Microsft Graph API
				var graphMessages = await GetGraphMessages();
				messages.AddRange(graphMessages.Select(x => new MicrosoftEmailMessage(x)));
			}
			else
			{
				//User Exchange API
				var service = CreateExchangeService(false);
				if (service != null)
				{
					// The EWS search covers the last month, matching the one-month window the
					// Graph query uses.
					var filter = GetExchangEmailFilter(1);
					var result = service.FindItems(WellKnownFolderName.Inbox, filter,
						new ItemView(NumberOfMessagesToSearchThrough)).OfType<EmailMessage>();
					messages.AddRange(result.Select(x => new MicrosoftEmailMessage(x)));
				}
			}

			return messages;
		}

		/// <summary>
		/// Returns the user name of the first cached account, or an empty string if there is no
		/// cached account or the silent token request fails. It never shows a sign-in prompt.
		/// </summary>
		public async Task<string> GetSignedInIdentityAccount()
		{
			AuthenticationResult authResult = null;
			var app = await CreateIdentityClient();

			var accounts = await app.GetAccountsAsync();
			var firstAccount = accounts.FirstOrDefault();

			if (firstAccount != null)
			{
				try
				{
					authResult = await app.AcquireTokenSilent(_scopes, firstAccount).ExecuteAsync();
				}
				catch (Exception ex)
				{
					SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
				}

				if (authResult?.Account != null)
				{
					return authResult.Account.Username;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Graph messages are updated one at a time and only when they are not already read. A
		/// failure stops the loop, so later messages stay unread; the error is logged and not
		/// rethrown.
		/// </summary>
		public async Task MarkAsRead(IEnumerable<MicrosoftEmailMessage> messages)
		{
			if (ExchangeVersion == EmailServerType.Office365)
			{
				//Use Microsoft Graph API
				var (client, account) = await CreateGraphClient(true);
				if (account != null)
				{
					//The message ID is not a number. It requires to be replaced with a valid format
					try
					{
						foreach (var graphMessage in messages.Select(x => x.SourceMessage as Message))
						{
							if (graphMessage != null && graphMessage.IsRead != true)
							{
								// The id is converted to the Graph form first, because it may have
								// been stored in the Exchange form.
								await client.Users[account.Id].Messages[ToGraphMessageId(graphMessage.Id)]
									.Request()
									.Select("IsRead")
									.UpdateAsync(new Message
									{
										IsRead = true
									});
							}
						}

						// The early return only skips the end of the method; nothing runs after
						// the if/else anyway.
						return;
					}
					catch (Exception ex)
					{
						SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
					}
				}
			}
			else
			{
				//Use Exchange API
				var service = CreateExchangeService(false);
				if (service != null)
				{
					// Only messages loaded through EWS are updated. SaveOnly writes the IsRead
					// flag without sending anything, and AutoResolve lets the server settle any
					// conflicts.
					var exEmails = messages.Select(x => x.SourceMessage).OfType<EmailMessage>().ToList();
					foreach (var exMessage in exEmails)
					{
						exMessage.IsRead = true;
					}

					service.UpdateItems(exEmails, (FolderId)WellKnownFolderName.Inbox, ConflictResolutionMode.AutoResolve,
						MessageDisposition.SaveOnly, null);
				}
			}
		}

		/// <summary>
		/// Initializes a message and sends a message to other recipients.
		/// </summary>
		/// <param name="subject">The Mail subject.</param>
		/// <param name="body">The mail body.</param>
		/// <param name="toRecipients">The list of primary recipients on the mail.</param>
		/// <param name="ccRecipients">The list of CC recipients on the mail.</param>
		/// <param name="attachments">The list of file paths for attaching files to the mail.</param>
		/// <param name="sendToSelf">Indicates whether to send the mail to the sender to be archived</param>
		/// <returns>The sent mail message.</returns>
		public async Task<MicrosoftEmailMessage> SendMessage(string subject, string body, IEnumerable<string> toRecipients,
			IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true)
		{
			// Both send paths build a result, but it is not passed back here, so callers always
			// get null.
			MicrosoftEmailMessage message = null;
			if (ExchangeVersion == EmailServerType.Office365)
			{
				//Use Microsoft Graph API
				await SendGraphMessage(subject, body, toRecipients, ccRecipients, attachments, sendToSelf);
			}
			else
			{
				//Use Exchange API
				SendExchangeMessage(subject, body, toRecipients, ccRecipients, attachments, sendToSelf);
			}

			return message;
		}

		/// <summary>
		/// Inititializes a reply to a message for display in response to an event.
		/// </summary>
		/// <param name="subject">The Mail subject.</param>
		/// <param name="body">The mail body of the reply.</param>
		/// <param name="originalMessageId">The ID of the Mail to which to reply.</param>
		/// <param name="toRecipients">The list of primary recipients on the mail.</param>
		/// <param name="ccRecipients">The list of CC recipients on the mail.</param>
		/// <param name="attachments">The list of file paths for attaching files to the mail.</param>
		/// <param name="sendToSelf">Indicates whether to send the mail to the sender to be archived</param>
		/// <returns>The sent ReplyItem</returns>
		public async Task<MicrosoftEmailMessage> SendReply(string subject, string body,
			string originalMessageId, IEnumerable<string> toRecipients,
			IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true)
		{
			// The reply result is not passed back either, so this also always returns null.
			MicrosoftEmailMessage message = null;
			if (ExchangeVersion == EmailServerType.Office365)
			{
				//Use Microsoft Graph API
				await SendGraphReply(subject, body, originalMessageId, toRecipients, ccRecipients, attachments, sendToSelf);
			}
			else
			{
				//Use Exchange API
				await SendExchangeReply(subject, body, originalMessageId, toRecipients, ccRecipients, attachments, sendToSelf);
			}

			return message;
		}

		public async Task SignOutOfIdentity()
		{
			var app = await CreateIdentityClient();

			var accounts = await app.GetAccountsAsync();
			var firstAccount = accounts.FirstOrDefault();

			if (firstAccount != null)
			{
				try
				{
					await app.RemoveAsync(firstAccount);
				}
				catch (Exception ex)
				{
					SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
				}
			}
		}

		/// <summary>
		/// Any cached account is removed first, so the silent attempt below normally fails with
		/// MsalUiRequiredException. The interactive prompt then always lets the user choose an
		/// account.
		/// </summary>
		public async Task<string> SignInWithIdentity()
		{
			//Clear any cached tokens
			await SignOutOfIdentity();

			AuthenticationResult authResult = null;
			var app = await CreateIdentityClient();

			var accounts = await app.GetAccountsAsync();
			var firstAccount = accounts.FirstOrDefault();

			try
			{
				authResult = await app.AcquireTokenSilent(_scopes, firstAccount).ExecuteAsync();
			}
			catch (MsalUiRequiredException)
			{
				//Need to get user identity
				try
				{
					// With the cache cleared, firstAccount is usually null, and WithAccount(null)
					// adds no account hint.
					authResult = await app.AcquireTokenInteractive(_scopes).WithAccount(firstAccount)
						.WithPrompt(Prompt.SelectAccount).ExecuteAsync();
				}
				catch (MsalException ex)
				{
					SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
				}
			}
			catch (Exception ex)
			{
				SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
			}

			if (authResult?.Account != null)
			{
				return authResult.Account.Username;
			}

			return string.Empty;
		}

		/// <summary>
		/// Tests the connection.
		/// </summary>
		/// <returns>A tuple where the first item indicates whether the connection test was successful
		/// and the second item is the error message (if any) for the test.</returns>
		public async Task<(bool CanConnect, string ErrorMessage)> TestConnection()
		{
			// Success is the default. Failure is reported either through an exception message, or
			// with an empty message when there is no Office 365 account or no EWS service could be
			// created.
			var result = (true, string.Empty);
			try
			{
				if (ExchangeVersion == EmailServerType.Office365)
				{
					if (string.IsNullOrEmpty(await GetSignedInIdentityAccount()))
					{
						result = (false, string.Empty);
					}
				}
				else
				{
					// The EWS calls are synchronous and can include autodiscover, so they run on a
					// worker thread. Exceptions still surface through the await into the catch
					// below.
					await Task.Run(() =>
					{
						var service = CreateExchangeService(true);
						if (service == null)
						{
							result = (false, string.Empty);
						}
						else
						{
							// A small folder query is used to prove the credentials and URL work;
							// its result is not used.
							service.FindFolders(WellKnownFolderName.Root,
								new SearchFilter.IsGreaterThan(FolderSchema.TotalCount, 0), new FolderView(1));
						}
					});
				}
			}
			catch (Exception ex)
			{
				result = (false, ex.Message);
			}

			return result;
		}

		/// <summary>
		/// Creates the exchange service object.
		/// </summary>
		/// <param name="ignoreEmptyPassword">if set to <c>true</c> will continue even if the password is not set</param>
		/// <returns>The service or null if failed.</returns>
		private ExchangeService CreateExchangeService(bool ignoreEmptyPassword)
		{
			ExchangeService exService = null;
			if (ExchangeVersion != EmailServerType.Office365) //use Exchange API
			{
				if (ignoreEmptyPassword || !string.IsNullOrEmpty(EncryptedPassword))
				{
					var credentials =
						UseEmailAddressAsCredentials
							? new WebCredentials(EmailAddress, StringEncryptor.Instance.Decrypt(Convert.FromBase64String(EncryptedPassword ?? string.Empty)))
							: new WebCredentials(UserName, StringEncryptor.Instance.Decrypt(Convert.FromBase64String(EncryptedPassword ?? string.Empty)),
								Domain);

					// The EmailServerType value is handed to ExchangeService as an EWS version, so
					// the two enums must keep matching values.
					var newService = new ExchangeService((Microsoft.Exchange.WebServices.Data.ExchangeVersion)ExchangeVersion);
					newService.Credentials = credentials;
					exService = newService;

					if (!string.IsNullOrEmpty(ServiceUrl))
					{
						exService.Url = new Uri(ServiceUrl);
					}
					else
					{
						// With no ServiceUrl, the endpoint is found by autodiscover from the email
						// address. This is a network call that throws if it fails.
						exService.AutodiscoverUrl(EmailAddress);
					}
				}
			}

			return exService;
		}

		/// <summary>
		/// Creates the microsoft graph service object.
		/// </summary>
		/// <param name="obtainAccount">if set to <c>true</c> obtain accound as a parameter</param>
		/// <returns>The microsoft graph service client with account or nulls if failed.</returns>
		private async Task<(GraphServiceClient client, User account)> CreateGraphClient(bool obtainAccount)
		{
			GraphServiceClient client = null;
			User account = null;

			var identityClient = await CreateIdentityClient();
			if (identityClient != null)
			{
				try
				{
					var accounts = await identityClient.GetAccountsAsync();
					var firstAccount = accounts.FirstOrDefault();
					// The token is acquired once, and the delegate reuses it for every request
					// from this client. A client kept past the token's lifetime would send an
					// expired token.
					var authResult = await identityClient.AcquireTokenSilent(_scopes, firstAccount).ExecuteAsync();
					var delegateAuthenticationProvider = new DelegateAuthenticationProvider(requestMessage =>
					{
						requestMessage.Headers.Authorization =
							new AuthenticationHeaderValue("Bearer", authResult.AccessToken);
						return Task.CompletedTask; });

					client = new GraphServiceClient(delegateAuthenticationProvider);

					if (obtainAccount)
					{
						// The signed-in user's profile is read here, and its Id is used in every
						// later per-user Graph path.
						account = await client.Me?.Request().GetAsync();
					}
				}
				catch (Exception ex)
				{
					SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
				}
			}

			return (client, account);
		}

		/// <summary>
		/// Gets exchange email filter for specific time range. MS Graph does not limit date range if no filter provided.
		/// </summary>
		/// <param name="numberOfMonthsToSearch"></param>
		/// <returns></returns>
		private SearchFilter GetExchangEmailFilter(int numberOfMonthsToSearch)
		{
			var result = new SearchFilter.SearchFilterCollection(LogicalOperator.And)
			{
				new SearchFilter.IsGreaterThanOrEqualTo(ItemSchema.DateTimeReceived, DateTime.Now.AddMonths(-numberOfMonthsToSearch))
			};

			//Add subject filter if SubjectKeyword has value
			if (!string.IsNullOrEmpty(SubjectKeyword))
			{
				result.Add(new SearchFilter.ContainsSubstring(
					ItemSchema.Subject, SubjectKeyword));
			}

			//Add is read filter if MarkEmailsAsRead
			if (MarkEmailsAsRead)
			{
				result.Add(new SearchFilter.IsEqualTo(
					EmailMessageSchema.IsRead, false));
			}

			return result;
		}

		private bool IsValidEmail(string email)
		{
			try
			{
				var addr = new MailAddress(email);
				// Valid only when the parsed address equals the input exactly. A display-name form
				// or surrounding spaces make it invalid; null or a parse error gives false.
				return addr.Address == email;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the microsoft graph emails.
		/// </summary>
		/// <returns></returns>
		private async Task<IReadOnlyCollection<Message>> GetGraphMessages()
		{
			var messages = new List<Message>();
			try
			{
				var (client, account) = await CreateGraphClient(true);
				if (account != null)
				{
					//Microsof Graph Example for Filtering messages by specified date range
					//https://docs.microsoft.com/en-us/graph/api/user-list-messages?view=graph-rest-beta&tabs=http#example-5-return-messages-from-a-folder-that-satisfy-a-filter-expression
					var tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-ddTHH:mm:ssZ");
					var fromDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-ddTHH:mm:ssZ");
					var filter = $"receivedDateTime ge {fromDate} and receivedDateTime lt {tomorrow}";

					// Results are newest first, and the Prefer header asks Graph to return
					// plain-text bodies instead of HTML.
					var page = await client.Users[account.Id].MailFolders["inbox"].Messages.Request().Filter(filter).OrderBy("receivedDateTime+desc")
						  .Top(NumberOfMessagesToSearchThrough).Header("Prefer", "outlook.body-content-type='text'")
						  .GetAsync();
						  
					messages.AddRange(page.CurrentPage);
					// Paging stops once the count reaches the limit, but a whole page is added
					// each time, so the total can go over NumberOfMessagesToSearchThrough.
					while (page.NextPageRequest != null && messages.Count < NumberOfMessagesToSearchThrough)
					{
						page = await page.NextPageRequest.GetAsync();
						messages.AddRange(page.CurrentPage);
					}
				}
			}
			catch (Exception ex)
			{
				SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
			}

			return messages;
		}

		/// <summary>
		/// Creates the idenity service.
		/// </summary>
		private async Task<IPublicClientApplication> CreateIdentityClient()
		{
			IPublicClientApplication client = null;

			try
			{
				client = PublicClientApplicationBuilder
					  .Create(ClientId)
					  .WithAuthority(Instance + Tenant, true)
					  .WithDefaultRedirectUri()
					  .Build();

				//Get Windows Service Account Path
				var cachePath = GetCachePath();
				// GetCachePath already tries to create the folder; this check turns a creation
				// that did not succeed into a logged failure instead of an unusable cache.
				if (!FileSystemLogger.Directory.Exists(cachePath, "CreateIdentityClient"))
				{
					throw new DirectoryNotFoundException(cachePath);
				}

				// Cache configuration and hook-up to public application. Refer to https://github.com/AzureAD/microsoft-authenticationextensions-for-dotnet/wiki/Cross-platform-Token-Cache on configuring the cache for non-Windows platforms.
				var storageProperties = new StorageCreationPropertiesBuilder(TokenCacheFileName, cachePath, ClientId).Build();

				// This hooks up the cross-platform cache into MSAL
				var cacheHelper = await MsalCacheHelper.CreateAsync(storageProperties);
				// The persistent cache must be registered before any account or token lookup, so
				// that a sign-in from an earlier session is found.
				cacheHelper.RegisterCache(client.UserTokenCache);
			}
			catch (Exception ex)
			{
				SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
			}

			return client;
		}

		/// <summary>
		/// Gets token cache directory path
		/// </summary>
		/// <returns></returns>
		private string GetCachePath()
		{
			//Token Directory Path should be now set through Security Settings
			var tokenPath = TokenDirectoryPath;

			//Original path: C:\ProgramData\LormeNix folder with Full Control permission for Current User and Administrtors Role Service Account
			if (string.IsNullOrEmpty(tokenPath))
			{
				tokenPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "LormeNix");
			}

			if (!FileSystemLogger.Directory.Exists(tokenPath, "GetCachePath"))
			{
				FileSystemLogger.Directory.CreateDirectory(tokenPath, "GetCachePath");
			}

			return tokenPath;
		}

		/// <summary>
		/// The prefix check is case-sensitive, so "Re: x" becomes "RE: Re: x", while "RE: x" stays
		/// as it is. A null subject throws.
		/// </summary>
		private static string GetReplySubject(string originalSubject)
		{
			if (!originalSubject.StartsWith(ReplyPrefix))
			{
				return (ReplyPrefix + originalSubject);
			}

			return originalSubject;
		}

		/// <summary>
		/// Initializes a new Exchange mail message and sends it. This functionality uses Exchange API.
		/// </summary>
		/// <param name="subject">The Mail subject.</param>
		/// <param name="body">The mail body.</param>
		/// <param name="toRecipients">The list of primary recipients on the mail.</param>
		/// <param name="ccRecipients">The list of CC recipients on the mail.</param>
		/// <param name="attachments">The list of file paths for attaching files to the mail.</param>
		/// <param name="sendToSelf">Indicates whether to send the mail to the sender to be archived</param>
		/// <returns>The sent mail message.</returns>
		private MicrosoftEmailMessage SendExchangeMessage(string subject, string body, IEnumerable<string> toRecipients,
			IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true)
		{
			MicrosoftEmailMessage messageResult = null;
			var service = CreateExchangeService(false);
			if (service != null)
			{
				var message = new EmailMessage(service) { Subject = subject, Body = new MessageBody(Microsoft.Exchange.WebServices.Data.BodyType.Text, body) };
				var exMessage = message;
				// Recipients are trimmed and any invalid ones are dropped without notice. A
				// message with no valid recipients can still reach Send, which may fail on the
				// server.
				foreach (var toAddy in toRecipients.Select(x => x.Trim()))
				{
					if (IsValidEmail(toAddy))
					{
						exMessage.ToRecipients.Add(toAddy);
					}
				}

				// The sender is added whenever at least one To address differs from it. Because of
				// that, the sender's own address can appear twice. The comparison uses the
				// untrimmed To values.
				if (sendToSelf && IsValidEmail(EmailAddress) &&
					toRecipients.Any(x => !string.Equals(EmailAddress, x, StringComparison.OrdinalIgnoreCase)))
				{
					//Email this user
					exMessage.ToRecipients.Add(EmailAddress.Trim());
				}

				foreach (var ccAddy in ccRecipients.Select(x => x.Trim()))
				{
					if (IsValidEmail(ccAddy))
					{
						exMessage.CcRecipients.Add(ccAddy.Trim());
					}
				}

				// Only paths that exist are attached; missing files are skipped without notice.
				foreach (var attachment in attachments.Where(x => !string.IsNullOrWhiteSpace(x) && FileSystemLogger.File.Exists(x, "SendExchangeMessage")))
				{
					exMessage.Attachments.AddFileAttachment(attachment);
				}

				// Send does not keep a copy in Sent Items, unlike the reply path, which uses
				// SendAndSaveCopy.
				exMessage.Send();
				messageResult = new MicrosoftEmailMessage(exMessage);
			}

			return messageResult;
		}

		/// <summary>
		/// Inititializes a reply to a message for display in response to an event.
		/// </summary>
		/// <param name="subject">The Mail subject.</param>
		/// <param name="body">The mail body of the reply.</param>
		/// <param name="messageId">The ID of the Mail to which to reply.</param>
		/// <param name="toRecipients">The list of primary recipients on the mail.</param>
		/// <param name="ccRecipients">The list of CC recipients on the mail.</param>
		/// <param name="attachments">The list of file paths for attaching files to the mail.</param>
		/// <param name="sendToSelf">Indicates whether to send the mail to the sender to be archived</param>
		/// <returns>The sent ReplyItem</returns>
		private async Task<MicrosoftEmailMessage> SendExchangeReply(string subject, string body,
			string messageId, IEnumerable<string> toRecipients,
			IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true)
		{
			MicrosoftEmailMessage sentMessage = null;
			var foundMessage = GetMessage(ToExchangeMessageId(messageId));
			if (foundMessage?.SourceMessage is EmailMessage original)
			{
				var responseMessage = original.CreateReply(true);
				responseMessage.ToRecipients.AddRange(toRecipients);

				if (sendToSelf && IsValidEmail(EmailAddress) &&
					toRecipients.Any(x => !string.Equals(EmailAddress, x, StringComparison.OrdinalIgnoreCase)))
				{
					//Email this user
					responseMessage.ToRecipients.Add(EmailAddress.Trim());
				}

				responseMessage.CcRecipients.AddRange(ccRecipients);
				responseMessage.Body = new MessageBody(Microsoft.Exchange.WebServices.Data.BodyType.Text, body);
				// Attachments cannot be added to a response object, so the reply is first saved as
				// a draft, then the files are attached, then it is sent. The file paths are not
				// checked for existence here.
				if (attachments?.Any() == true)
				{
					var draft = responseMessage.Save();
					foreach (var attachmentPath in attachments.Where(x => !string.IsNullOrWhiteSpace(x)))
					{
						draft.Attachments.AddFileAttachment(attachmentPath);
					}

					draft.SendAndSaveCopy();
				}
				else
				{
					responseMessage.SendAndSaveCopy();
				}
			}
			else
			{
				//Send a new message since we could not find the original message
				var replySubject = GetReplySubject(subject);
				await SendMessage(replySubject, body, toRecipients, ccRecipients, attachments, sendToSelf);
			}

			return sentMessage;
		}

		/// <summary>
		/// Initializes a new Microsoft Graph mail message and sends it.
		/// </summary>
		/// <param name="subject">The Mail subject.</param>
		/// <param name="body">The mail body.</param>
		/// <param name="toRecipients">The list of primary recipients on the mail.</param>
		/// <param name="ccRecipients">The list of CC recipients on the mail.</param>
		/// <param name="attachments">The list of file paths for attaching files to the mail.</param>
		/// <param name="sendToSelf">Indicates whether to send the mail to the sender to be archived</param>
		/// <returns>The sent mail message.</returns>
		private async Task<MicrosoftEmailMessage> SendGraphMessage(string subject, string body, IEnumerable<string> toRecipients,
			IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true)
		{
			MicrosoftEmailMessage messageResult = null;

			//Check if Signed In if not Sign in Request if Failed cancel request
			if (await CheckIfSignedIn())
			{
				var (client, account) = await CreateGraphClient(true);
				if (account != null)
				{
					try
					{
						var graphToRecipients = toRecipients.Where(x => !string.IsNullOrEmpty(x)).Select(x => new Recipient { EmailAddress = new Microsoft.Graph.EmailAddress { Address = x } }).ToList();
						var graphCCRecipients = ccRecipients.Where(x => !string.IsNullOrEmpty(x)).Select(x => new Recipient { EmailAddress = new Microsoft.Graph.EmailAddress { Address = x } }).ToList();

						if (sendToSelf)
						{
							//Email this user
							var email = await GetSignedInIdentityAccount();
							// Unlike the EWS path, the sender is added only if it is not already a
							// To recipient, so it is not duplicated. This check uses
							// current-culture comparison.
							if (IsValidEmail(email) && !toRecipients.Any(x => string.Equals(email, x, StringComparison.CurrentCultureIgnoreCase)))
							{
								graphToRecipients.Add(new Recipient { EmailAddress = new Microsoft.Graph.EmailAddress { Address = email } });
							}
						}
						
						// The message with subject, body, and recipient, which is unsaved, locally. The message isn't in the
						// target mailbox yet.
						var graphMessage = await client.Users[account.Id].Messages.Request().AddAsync(new Message
						{
							Subject = subject,
							Body = new ItemBody
							{
								ContentType = Microsoft.Graph.BodyType.Text,
								Content = body
							},
							ToRecipients = graphToRecipients,
							CcRecipients = graphCCRecipients
						});

						// Now create the file attachments.
						await AddGraphAttachments(client, account, graphMessage,  attachments);

						// Send the message.
						await client.Users[account.Id].Messages[graphMessage.Id].Send().Request().PostAsync();
						messageResult = new MicrosoftEmailMessage(graphMessage);
					}
					catch (Exception ex)
					{
						SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
					}
				}
			}

			return messageResult;
		}

		private async Task<MicrosoftEmailMessage> SendGraphReply(string subject, string body,
			string originalMessageId, IEnumerable<string> toRecipients,
			IEnumerable<string> ccRecipients, IEnumerable<string> attachments, bool sendToSelf = true)
		{
			MicrosoftEmailMessage messageResult = null;

			//Check if Signed In if not Sign in Request if Failed cancel request
			if (await CheckIfSignedIn())
			{
				var (client, account) = await CreateGraphClient(true);
				if (account != null)
				{
					try
					{
						var graphToRecipients = toRecipients.Where(x => !string.IsNullOrEmpty(x)).Select(x => new Recipient { EmailAddress = new Microsoft.Graph.EmailAddress { Address = x } }).ToList();
						var graphCCRecipients = ccRecipients.Where(x => !string.IsNullOrEmpty(x)).Select(x => new Recipient { EmailAddress = new Microsoft.Graph.EmailAddress { Address = x } }).ToList();
						if (sendToSelf)
						{
							//Email this user
							var email = await GetSignedInIdentityAccount();
							if (IsValidEmail(email) && !toRecipients.Any(x => string.Equals(email, x, StringComparison.CurrentCultureIgnoreCase)))
							{
								graphToRecipients.Add(new Recipient { EmailAddress = new Microsoft.Graph.EmailAddress { Address = email } });
							}
						}

						var originalMessage = new Message
						{ 
							Body = new ItemBody
							{
								ContentType = Microsoft.Graph.BodyType.Text,
								Content = body
							},
							ToRecipients = graphToRecipients,
							CcRecipients = graphCCRecipients
						};

						//Create ReplyMessage with Original Message. This will keep track of the original sent message.
						var reply = await client.Users[account.Id].Messages[ToGraphMessageId(originalMessageId)]
								.CreateReply(originalMessage, null).Request().PostAsync();

						// Now create the file attachments.
						await AddGraphAttachments(client, account, reply, attachments);

						// Send the message.
						await client.Users[account.Id].Messages[reply.Id].Send().Request().PostAsync();
						messageResult = new MicrosoftEmailMessage(reply);
					}
					catch (Exception ex)
					{
						SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
					}
				}

				//Send a new message since we could not find the original message
				if (messageResult == null)
				{
					var replySubject = GetReplySubject(subject);
					await SendMessage(replySubject, body, toRecipients, ccRecipients, attachments, sendToSelf);
				}
			}

			return messageResult;
		}

		/// <summary>
		/// Add the file attachments.
		/// </summary>
		/// <param name="client"></param>
		/// <param name="account"></param>
		/// <param name="graphMessage"></param>
		/// <param name="attachments"></param>
		/// <returns></returns>
		private async Task AddGraphAttachments(GraphServiceClient client, User account, Message graphMessage, IEnumerable<string> attachments)
		{
			// Missing files are skipped. Each file is uploaded in one request, and a failed upload
			// is logged while the rest continue, so the message can go out with some attachments
			// missing.
			foreach (var filePath in attachments.Where(x => FileSystemLogger.File.Exists(x, "AddGraphAttachments")))
			{
				try
				{
					var fileAttachment = new Microsoft.Graph.FileAttachment
					{
						Name = Path.GetFileName(filePath),
						ContentBytes = FileSystemLogger.File.ReadAllBytes(filePath, "AddGraphAttachments"),
					};

					await client.Users[account.Id].Messages[graphMessage.Id].Attachments.Request().AddAsync(fileAttachment);
				}
				catch (Exception ex)
				{
					SuiteLogger.Instance.WriteError(ex.GetExceptionDescription());
				}
			}
		}

		/// <summary>
		/// Check if user is signed in and browser window appears only when necessary
		/// </summary>
		/// <returns></returns>
		private async Task<bool> CheckIfSignedIn()
		{
			//acount null indicates no token was found (AcquireTokenSilently) - sign in request is required
			var signedInUser = await GetSignedInIdentityAccount();
			if (string.IsNullOrEmpty(signedInUser))
			{
				signedInUser = await SignInWithIdentity();
			}

			return !string.IsNullOrEmpty(signedInUser);
		}

		/// <summary>
		/// Returns a path in directoryPath that does not exist yet, so an earlier attachment is
		/// never overwritten. Example: if "report.pdf" exists, the result is "report (2).pdf", then
		/// "report (3).pdf", and so on.
		/// </summary>
		private string GetUniqueFilePath(string directoryPath, string attachmentPath)
		{
			// Invalid characters are replaced before the name and extension are split, so the
			// suffix always goes between the cleaned name and its extension.
			var attachmentName = FileHelper.ReplaceInvalidFileNameChars(attachmentPath, '-');
			var fileName = Path.GetFileNameWithoutExtension(attachmentName);
			var ext = Path.GetExtension(attachmentName);
			var result = Path.Combine(directoryPath, attachmentName);
			// Counting starts at 1 and is incremented before use, so the first suffix is "(2)" and
			// the unsuffixed name counts as the first copy.
			var count = 1;
			while (FileSystemLogger.File.Exists(result, "GetUniqueFilePath"))
			{
				count++;
				result = Path.Combine(directoryPath, $"{fileName} ({count}){ext}");
			}

			return result;
		}
	}
}
