using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.Integration;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.LogonComponent.Messages;
using LormeNix.Infrastructure.LogonComponent.Mi2000Password;
using LormeNix.Infrastructure.LogonComponent.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// Logs the user of this process on and off. A user logs on with a user name and password
	/// (a local account), or as the Windows account running the process when the security
	/// settings use Windows authentication (or are unsecured) and the caller forces no
	/// credentials. <see cref="Instance"/> is the process's logon: its success starts the logon
	/// session (database session, idle and maintenance watch) and registers the user for the
	/// suite's other programs, which started with <see cref="TryAutoLogon"/> log on as that user.
	/// </summary>
	public sealed class LogonAPI : IFullLogonAPI
	{
		/// <summary>
		/// The command line switch of a suite program started by another one: it logs on as the
		/// user the running suite registered (<see cref="SuiteRegistrar"/>), without a prompt.
		/// </summary>
		public const string TryAutoLogon = "/TryAutoLogon";

		private static readonly Lazy<LogonAPI> _instance = new Lazy<LogonAPI>(() => new LogonAPI(DataContextBuilder.DefaultContext, true));

		private readonly IDataContext _dataContext;
		private readonly bool _isProcessLogon;
		private Guid _currentUserId;
		private bool _isRespectingPermissions = true;
		private bool _passwordRequired = true;
		private PermissionPrivilegeCollection _currentUserPrivileges = new PermissionPrivilegeCollection();

		private LogonAPI(IDataContext dataContext, bool isProcessLogon)
		{
			_dataContext = dataContext;
			_isProcessLogon = isProcessLogon;
		}

		public static LogonAPI Instance
		{
			get { return _instance.Value; }
		}

		/// <summary>
		/// A logon against another database, which starts no session of this process.
		/// </summary>
		public static ISimpleLogonAPI CreateInstance(IDataContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			return new LogonAPI(context, false);
		}

		/// <summary>
		/// The processes that answer that their logged on user is this process's one; a process
		/// that does not answer is left out.
		/// </summary>
		public static IEnumerable<IProcess> FilterByUserId(IEnumerable<IProcess> processes)
		{
			var userId = Instance.CurrentlyLoggedInUserId;
			return processes.Where(process => IsProcessOfUser(process, userId)).ToList();
		}

		private static bool IsProcessOfUser(IProcess process, Guid userId)
		{
			try
			{
				return userId.Equals(process.SendSynchronousMessage(new UserIdQuery()));
			}
			catch (Exception e)
			{
				SuiteLogger.Instance.WriteWarning("A process did not tell its logged on user: " + e.Message);
				return false;
			}
		}

		public event EventHandler<SessionEventArgs> LogonSessionEvent;

		public Guid CurrentlyLoggedInUserId
		{
			get { return _currentUserId; }
		}

		public PermissionPrivilegeCollection CurrentUserPrivileges
		{
			get { return _currentUserPrivileges; }
		}

		public bool IsRespectingPermissions
		{
			get { return _isRespectingPermissions; }
		}

		public bool PasswordRequired
		{
			get { return _passwordRequired; }
		}

		public bool LogonToSystem()
		{
			return LogonToSystem(new LogonContext());
		}

		public bool LogonToSystem(LogonContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			context.RefreshSecuritySettings(_dataContext);
			_passwordRequired = !context.UnsecuredMode;

			if (_isProcessLogon && Environment.GetCommandLineArgs().Contains(TryAutoLogon, StringComparer.OrdinalIgnoreCase)
			    && SuiteRegistrar.GetCurrentUserInfo(out var registeredUserId) && registeredUserId != Guid.Empty)
			{
				var registeredUser = GetUser(registeredUserId);
				if (registeredUser != null && CanUserLogon(registeredUser, false).LogonSuccessful)
				{
					return CompleteLogon(registeredUser, context, null);
				}
			}

			var ui = context.LogonUI;
			bool hasCredentials = IsWindowsAccountUsed(context) || !string.IsNullOrEmpty(context.UserName);
			if (hasCredentials && !(context.ShowLoginPrompt && ui != null))
			{
				var result = Authenticate(context, false);
				if (result.LogonSuccessful)
				{
					return CompleteLogon(result, context, ui);
				}

				if (ui == null)
				{
					SuiteLogger.Instance.WriteWarning(result.LogonDeniedReason);
					return false;
				}
			}

			if (ui == null)
			{
				if (!Environment.UserInteractive)
				{
					return false;
				}

				ui = LogonWindowViewModel.Create<LogonWindow>();
				context.LogonUI = ui;
			}

			return LogonWithPrompt(context, ui);
		}

		public bool ValidateCredentials(string userName, string password, out Guid userId, out string validationMessage, out bool passwordExpired, bool isRemoteLogon = false)
		{
			var result = AuthenticateLocalUser(userName, (password ?? string.Empty).MakeSecureString(), isRemoteLogon);
			userId = result.UserId;
			validationMessage = result.LogonDeniedReason;
			passwordExpired = result.LogonSuccessful && result.HasToChangePassword;
			return result.LogonSuccessful;
		}

		public bool DoesNonDomainUserPassAuthentication(string username, SecureString passwordSecure)
		{
			return AuthenticateNonDomainUser(username, passwordSecure, true, out _).LogonSuccessful;
		}

		public Guid GetSessionId()
		{
			return LogonSession.Instance.SessionId;
		}

		public void Logout()
		{
			if (_isProcessLogon)
			{
				LogonSession.Instance.Stop();
			}

			_currentUserId = Guid.Empty;
			_currentUserPrivileges = new PermissionPrivilegeCollection();
		}

		public bool IsUserLoggedOn(Guid userId)
		{
			return new TransactionManager(_dataContext).ExecuteMethodInNonEntityBC<bool, LogonSessionBC>(LogonSessionBC.CustomFunction.LogonSession_IsUserLoggedOn, userId);
		}

		public void ForceLogoffUser(Guid userId)
		{
			VerifySystemPermission();
			new TransactionManager(_dataContext).ExecuteMethodInNonEntityBC<object, LogonSessionBC>(LogonSessionBC.CustomFunction.LogonSession_KickOtherSession, userId);
		}

		public IEnumerable<Guid> GetIdsOfLoggedOnUsers()
		{
			return new TransactionManager(_dataContext).ExecuteMethodInNonEntityBC<List<Guid>, LogonSessionBC>(LogonSessionBC.CustomFunction.LogonSession_GetLoggingUsers);
		}

		/// <summary>
		/// The Mi2000 user-table password stands for the credentials: once it is given, the user
		/// logs on as the Windows account running the process, with the logon window (its years
		/// in the copyright) as splash screen meanwhile.
		/// </summary>
		public bool LogonToSystemWithBackdoorPassword(int? YearOfFirstPublication = null, int? YearOfLastRevision = null)
		{
			if (!Mi2000PasswordCheck.CheckPassword())
			{
				return false;
			}

			var ui = LogonWindowViewModel.Create<LogonWindow>(true, YearOfFirstPublication, YearOfLastRevision);
			var context = new LogonContext { LogonUI = ui };
			context.RefreshSecuritySettings(_dataContext);
			ui.ShowView();
			var result = AuthenticateWindowsAccount(context, false);
			if (result.LogonSuccessful)
			{
				return CompleteLogon(result, context, ui);
			}

			ui.CloseView();
			return false;
		}

		public bool ScheduleMaintenanceMode(DateTime timeToKick, string notificationMessage)
		{
			if (!HasSystemPermission())
			{
				return false;
			}

			new TransactionManager(_dataContext).ExecuteCustomFunction(SecuritySettingsBC.CustomFunction.ScheduleMaintenanceMode, typeof(SecuritySettings), timeToKick, notificationMessage);
			NotifyMaintenanceModeChanged();
			return true;
		}

		public void ClearMaintenanceMode()
		{
			new TransactionManager(_dataContext).ExecuteCustomFunction(SecuritySettingsBC.CustomFunction.ClearMaintenanceMode, typeof(SecuritySettings));
			NotifyMaintenanceModeChanged();
		}

		public void RefreshCurrentUserPrivileges()
		{
			_currentUserPrivileges = GetUserPrivileges(_currentUserId);
		}

		public PermissionPrivilegeCollection GetUserPrivileges(Guid userId)
		{
			var privileges = (IEnumerable<PermissionPrivilege>)new TransactionManager(_dataContext).ExecuteCustomFunction(
				UserPermissionPrivilegeBC.CustomFunction.GetEffectiveUserPermissions, typeof(UserPermissionPrivilege), userId);
			return new PermissionPrivilegeCollection(privileges, _isRespectingPermissions);
		}

		/// <summary>
		/// Sends the message to the queue of each session of the user; false when message queues
		/// are off or the user has no session.
		/// </summary>
		public bool SendMessage(object message, Guid userId)
		{
			if (!LormeNixMessageQueue.IsEnabled)
			{
				return false;
			}

			var sessions = new TransactionManager(_dataContext).ExecuteMethodInNonEntityBC<IEnumerable<LogonSessionData>, LogonSessionBC>(LogonSessionBC.CustomFunction.GetSessionDataForUser, userId).ToList();
			foreach (var session in sessions)
			{
				using (var queue = LormeNixMessageQueue.GetRemote(session.SessionId, session.MachineName))
				{
					queue.Send(message);
				}
			}

			return sessions.Any();
		}

		private bool LogonWithPrompt(LogonContext context, ILogonUI ui)
		{
			LogonResult accepted = null;
			LogonUserEventHandler onLogonUser = (sender, e) =>
			{
				var result = Authenticate(e.Context, false);
				if (result.LogonSuccessful && result.HasToChangePassword && !ChangeExpiredPassword(ui, result.UserId, e.Password))
				{
					result.LogonSuccessful = false;
				}

				if (result.LogonSuccessful)
				{
					accepted = result;
				}
				else
				{
					e.LogonErrorMessage = result.LogonDeniedReason ?? Resource.Login_InvalidUserNamePassword;
					MessageBoxEx.ShowErrorMessage(e.LogonErrorMessage);
				}
			};

			ui.LogonContext = context;
			ui.LogonUser += onLogonUser;
			try
			{
				ui.ShowLogonDialog();
			}
			finally
			{
				ui.LogonUser -= onLogonUser;
			}

			return accepted != null && CompleteLogon(accepted, context, ui);
		}

		private bool ChangeExpiredPassword(IResetPasswordUI ui, Guid userId, SecureString oldPassword)
		{
			MessageBoxEx.ShowInformationMessage(Resource.Security_Password_Expired);
			if (oldPassword == null || !ui.ShowResetPasswordDialog(out var newPassword))
			{
				return false;
			}

			var brokenRules = PasswordAPI.Instance.ChangePassword(userId, oldPassword, newPassword).ToList();
			if (brokenRules.Any())
			{
				// A rule with details (the password format's) carries its message, made of the broken
				// format rules, as its detail.
				MessageBoxEx.ShowErrorMessage(string.Join(Environment.NewLine, brokenRules.Select(rule => rule.MessageDetails.Any() ? string.Join(" ", rule.MessageDetails) : rule.ErrorMessage)));
				return false;
			}

			return true;
		}

		private static bool IsWindowsAccountUsed(LogonContext context)
		{
			return context.UnsecuredMode || (context.UseWindowsAuthentication && !context.ForceCredentials);
		}

		/// <summary>
		/// The logon checks for the context's credentials, up to whether the user may log on now.
		/// </summary>
		private LogonResult Authenticate(LogonContext context, bool isLightWeight)
		{
			return IsWindowsAccountUsed(context) ? AuthenticateWindowsAccount(context, isLightWeight) : AuthenticateLocalUser(context.UserName, context.Password, isLightWeight);
		}

		private LogonResult AuthenticateLocalUser(string userName, SecureString password, bool isLightWeight)
		{
			var result = AuthenticateNonDomainUser(userName ?? string.Empty, password, isLightWeight, out var user);
			return result.LogonSuccessful ? CanUserLogon(user, isLightWeight) : result;
		}

		private LogonResult AuthenticateNonDomainUser(string userName, SecureString password, bool isLightWeight, out User user)
		{
			var passwordHash = LogonHelper.GenerateHashCode(password ?? new SecureString());
			var result = new TransactionManager(_dataContext).ExecuteMethodInNonEntityBC<LogonResult, LogonBC>(
				LogonBC.CustomFunction.AuthenticateNonDomainUsernameAndPassword, userName, passwordHash, isLightWeight);
			user = result.LogonSuccessful ? GetUser(result.UserId) : null;
			return result;
		}

		/// <summary>
		/// The Windows account running the process, whose user is made on its first logon where
		/// the settings allow it.
		/// </summary>
		private LogonResult AuthenticateWindowsAccount(LogonContext context, bool isLightWeight)
		{
			string userName = Environment.UserName;
			string domainName = Environment.UserDomainName;
			var userManager = new UserManagerBC(_dataContext);
			var user = userManager.GetDomainUser(userName, domainName);
			if (user == null)
			{
				if (!context.AllowAutoUserCreation)
				{
					return new LogonResult { LogonDeniedReason = Resource.Login_UserAccountHasNotBeenEstablished };
				}

				var brokenRules = userManager.CreateNewUser(userName, true, out var newUserId).ToList();
				if (brokenRules.Any())
				{
					return new LogonResult { LogonDeniedReason = brokenRules.First().ErrorMessage };
				}

				if (SecuritySettingsManagerBC.GetSecuritySettingsForSystem(_dataContext).SendNotificationWhenUserAccountIsCreatedFromActiveDirectory)
				{
					new NotificationEmailHelper(_dataContext).SendNotificationEmail(false, string.Format(Resource.Login_UserAccountCreatedSubject, userName),
						SecuritySettingsManagerBC.GetUserAccountCreationEmailContent(userName, domainName));
				}

				user = GetUser(newUserId);
			}

			return CanUserLogon(user, isLightWeight);
		}

		private LogonResult CanUserLogon(User user, bool isLightWeight)
		{
			var result = new TransactionManager(_dataContext).ExecuteMethodInNonEntityBC<LogonResult, LogonBC>(LogonBC.CustomFunction.CanUserLogon, user, isLightWeight);
			result.UserId = user.Id;
			return result;
		}

		private User GetUser(Guid userId)
		{
			return new UserManagerBC(_dataContext).Get(userId);
		}

		private bool CompleteLogon(LogonResult result, LogonContext context, ILogonUI ui)
		{
			return CompleteLogon(GetUser(result.UserId), context, ui);
		}

		/// <summary>
		/// Makes the user the logged on one: privileges, last logon date, the remembered user name
		/// and, for the process's logon, its session.
		/// </summary>
		private bool CompleteLogon(User user, LogonContext context, ILogonUI ui)
		{
			_currentUserId = user.Id;
			_isRespectingPermissions = context.UsingPermissions;
			RefreshCurrentUserPrivileges();

			var userManager = new UserManagerBC(_dataContext);
			userManager.UpdateLastLoginDateToToday(user);
			userManager.ClearFailedLogons(user);

			if (_isProcessLogon)
			{
				if (!string.IsNullOrEmpty(context.UserName))
				{
					LocalApplicationConfiguration.Instance.UserSettings[LocalApplicationConfiguration.LastLoginNameKey] = context.UserName;
					LocalApplicationConfiguration.Instance.Save();
				}

				LogonSession.Instance.CreateSession(user.Id, context.InactiveTimeout);
				LogonSession.Instance.SessionEvent += (sender, e) => LogonSessionEvent?.Invoke(this, e);
				LogonSession.Instance.Start();
			}

			if (ui != null && context.CloseWindowAfterLogon)
			{
				ui.CloseView();
			}

			return true;
		}

		private bool HasSystemPermission()
		{
			return _currentUserPrivileges.GetPrivilege(InfrastructureSecurityRegistrar.SystemPermissionId).HasFlag(Privilege.Execute);
		}

		private void VerifySystemPermission()
		{
			if (!HasSystemPermission())
			{
				throw new SecurityException("The current user may not log other users off.");
			}
		}

		/// <summary>
		/// Tells every session that the maintenance time changed, so that each checks it again.
		/// </summary>
		private void NotifyMaintenanceModeChanged()
		{
			foreach (var userId in GetIdsOfLoggedOnUsers())
			{
				SendMessage(LogonNotification.CheckMaintenanceMode, userId);
			}
		}
	}
}
