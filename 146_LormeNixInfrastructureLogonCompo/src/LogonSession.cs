/*
 * Runs one logon session per process: it records the session in the database, watches its status
 * and the user's input, and reports when the session ends, goes idle or must be kicked for
 * maintenance. CreateSession fills the identity fields, ends any running session and clears stale
 * sessions and queues for this machine; Start must follow to register the session, open the
 * message queue and start the timers. Timer and queue callbacks run off the UI thread and send
 * status changes through the WPF dispatcher to OnSessionEvent, which calls Stop for every status
 * except Idle. A shared lock guards the active flag, the queue, the timers and the last
 * maintenance time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Messaging;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Timers;
using System.Windows;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Win32;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Integration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;

namespace LormeNix.Infrastructure.LogonComponent
{
   public class LogonSession
   {
      #region Constructors and Destructor

      private LogonSession() { }
      ~LogonSession() { }

      #endregion
      
      #region Methods

      /// <summary>
      /// Calls Stop first so an active earlier session is ended before its fields are overwritten.
      /// The timeout is converted to milliseconds, e.g. 15 minutes gives 15 * 60000 = 900000. The
      /// session is not started here; Start must be called afterwards.
      /// </summary>
      public void CreateSession(Guid userId, int minuteToLogout)
      {
         Stop();

         _sessionId = Guid.NewGuid();
         _idleMilliSeconds = minuteToLogout * MinutesToMillisecondsFactor;
         _userId = userId;
         _machineName = Environment.MachineName;
         // Takes the first IPv4 address of the host, or IPAddress.None when there is none.
         _ipAddress = Dns.GetHostAddresses(_machineName).FirstOrDefault(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? IPAddress.None;
         // The cast keeps only the low 8 bits of the id, e.g. 4660 (0x1234) becomes 0x34 = 52.
         _processId = (byte) Process.GetCurrentProcess().Id;
         // Drops every handler from the previous session, so callers must subscribe after this
         // call.
         SessionEvent = null;

         // Must run after _machineName is set, because cleanup queries by it.
         CleanupOldSessions();
      }

      public void Start()
      {
         lock (_lock)
         {
            // Makes Start idempotent: a second call while active does nothing.
            if (!_isActive)
            {
               // Create session.
               TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC(typeof(LogonSessionBC).Name,
                  (Enum)LogonSessionBC.CustomFunction.LogonSession_CreateSession,
                  new object[] { _sessionId, _userId, _machineName, _ipAddress, _processId });

               // Takes a baseline so the first idle check has a previous tick count to compare
               // against.
               _prevInputTicks = GetLastInputTicks();
               _lastInputTime = DateTime.UtcNow;

               // Registration failures are only logged, and the session continues without them.
               try
               {
                  SuiteRegistrar.Register(_userId);

                  if (LormeNixMessageQueue.IsEnabled)
                  {
                     LormeNixMessageQueue.Register(_sessionId);
                  }
               }
               catch (Exception e)
               {
                  var context = new Dictionary<string, object>
                  {
                     { "Session Id", _sessionId },
                     { "User Id", _userId },
                     { "Exception", e }
                  };

                  SuiteLogger.Instance.WriteWarning("Could not create a MessageQueue.", context);
               }


               if (LormeNixMessageQueue.IsEnabled)
               {
                  _lormeNixQueue = LormeNixMessageQueue.GetLocal(_sessionId, QueueAccessMode.Receive);
                  _lormeNixQueue.ReceiveCompleted += OnLormeNixQueueReceiveCompleted;
                  // Starts the asynchronous receive loop, which OnLormeNixQueueReceiveCompleted
                  // re-arms after each message.
                  _lormeNixQueue.BeginReceive();
               }

               // Start timers.
               _actionTimer = CreateTimer(_databaseWatchInterval * 1000, ActionTimerElapsed);
               _idleTimer = CreateTimer(_idleMonitorInterval * 1000, IdleTimerElapsed);

               // Set before CheckMaintenanceMode, which returns at once for an inactive session;
               // its nested lock on the same thread works because Monitor locks are reentrant.
               _isActive = true;

               // If we are starting in the middle of a shutdown then we should notify them.
               CheckMaintenanceMode();
            }
         }
      }

      public void Stop()
      {
         lock (_lock)
         {
            if (_isActive)
            {
               // Stop timers.
               DeleteTimer(ref _actionTimer);
               DeleteTimer(ref _idleTimer);
               DeleteTimer(ref _kickTimer);
               // Clearing this makes the next Start treat any scheduled maintenance time as new
               // and create the kick timer again.
               _previousKickTime = null;

               // Delete session.
               TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC(typeof(LogonSessionBC).Name,
                  (Enum)LogonSessionBC.CustomFunction.LogonSession_EndSession,
                  new object[] { _sessionId });

               // Close messaging queue.
               if (_lormeNixQueue != null)
               {
                  // The field is cleared under the lock so a receive completion still pending for
                  // this queue sees a mismatch and returns without touching it.
                  _lormeNixQueue.ReceiveCompleted -= OnLormeNixQueueReceiveCompleted;
                  _lormeNixQueue.Dispose();
                  _lormeNixQueue = null;
               }

               try
               {
                  SuiteRegistrar.UnRegister(_userId);

                  if (LormeNixMessageQueue.IsEnabled)
                  {
                     LormeNixMessageQueue.UnRegister(_sessionId);
                  }
               }
               catch (Exception e)
               {
                  var context = new Dictionary<string, object>
                  {
                     { "UserId", _userId },
                     { "Exception", e }
                  };

                  SuiteLogger.Instance.WriteWarning("Could not delete a MessageQueue.", context);
               }

               _isActive = false;
            }
         }
      }

      private void CleanupOldSessions()
      {
         // ToDictionary throws if two records share a SessionId.
         var sessions = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<LogonSessionData>, LogonSessionBC>(LogonSessionBC.CustomFunction.GetSessionDataForMachine,
            Environment.UserDomainName, _machineName).ToDictionary(item => item.SessionId);

         // With MaximumUsageDays = 1, a session last refreshed more than 24 hours ago counts as
         // stale.
         var expiryDate = DateTime.UtcNow - new TimeSpan(MaximumUsageDays, 0, 0, 0);

         // Close stale messaging queues. Ignore local queues being used for DataReporter rendering.
         if (LormeNixMessageQueue.IsEnabled)
         {
            var queues = MessageQueue.GetPrivateQueuesByMachine(_machineName);
            try
            {
               foreach (var queue in queues)
               {
                  var queueName = Path.GetFileName(queue.QueueName);
                  Guid sessionId;
                  // Only queues whose name is the identifier prefix followed by a parseable Guid
                  // are considered; other private queues are left alone.
                  if (queueName.StartsWith(LormeNixMessageQueue.QueueIdentifier, StringComparison.InvariantCultureIgnoreCase) && Guid.TryParse(queueName.Substring(LormeNixMessageQueue.QueueIdentifier.Length), out sessionId))
                  {
                     LogonSessionData sessionData;
                     // A queue is removed when no session record exists for it or that record is
                     // stale.
                     if (!sessions.TryGetValue(sessionId, out sessionData) || sessionData.LastRefreshDate < expiryDate)
                     {
                        LormeNixMessageQueue.UnRegister(sessionId);
                     }
                  }
               }
            }
            finally
            {
               // Disposes every queue handle even if an UnRegister call throws.
               foreach (var queue in queues)
               {
                  queue.Dispose();
               }
            }
         }

         // Close stale database sessions
         foreach (var session in sessions.Values.Where(session => session.LastRefreshDate < expiryDate))
         {
            TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, LogonSessionBC>(LogonSessionBC.CustomFunction.LogonSession_EndSession,
               session.SessionId);
         }
      }

      /// <summary>
      /// Runs on a thread-pool thread every three hours.
      /// </summary>
      private void ActionTimerElapsed(object sender, ElapsedEventArgs e)
      {
         SessionStatus resultStatus;
         try
         {
            var ip = Dns.GetHostAddresses(_machineName).FirstOrDefault(item => item.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? IPAddress.None;

            resultStatus = (SessionStatus)TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC(typeof(LogonSessionBC).Name,
               (Enum)LogonSessionBC.CustomFunction.LogonSession_CheckSessionStatus,
               new object[] { _instance.SessionId, ip });

            if (resultStatus == SessionStatus.Active)
            {
               CheckMaintenanceMode();
            }
         }
         catch (ServiceException x)
         {
            SuiteLogger.Instance.WriteWarning(string.Format("ActionTimer_Elapsed caught an exception - will ignore the exception, but the following is the exception information: {0}\n", ExceptionHelper.GetExceptionDescription(x)));

            // A ServiceException is treated as Active so a failing service call does not end the
            // session; other exception types are not caught here.
            resultStatus = SessionStatus.Active;
         }

         // Called after timers to make Stop() act on idle system.
         if (resultStatus != SessionStatus.Active)
         {
            // A non-active status goes to the dispatcher, where OnSessionEvent stops the session
            // before raising the event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => OnSessionEvent(resultStatus)));
         }
      }

      /// <summary>
      /// Idle time is measured from the check that first saw the tick count stop changing, so
      /// detection can lag real input by up to one 30-second interval.
      /// </summary>
      private void IdleTimerElapsed(object sender, ElapsedEventArgs e)
      {
         var now = DateTime.UtcNow;

         var inputTicks = GetLastInputTicks();
         if (!inputTicks.HasValue)
         {
            // When the input time cannot be read, this check is skipped and no idle state changes.
            return;
         }

         if (inputTicks != _prevInputTicks)
         {
            _prevInputTicks = inputTicks;
            _lastInputTime = now;
            return;
         }

         var idleTime = now - _lastInputTime;
         // E.g. with a 900000 ms limit and the last change seen at 10:00:00, the check at 10:15:00
         // measures 900000 ms and raises Idle.
         if (idleTime.TotalMilliseconds >= _idleMilliSeconds)
         {
            // Resetting the time means a further Idle event needs another full idle period.
            _lastInputTime = now; // Gets around the problem with repeat idle events when the app isn't in focus.

            Application.Current.Dispatcher.BeginInvoke(new Action(() => OnSessionEvent(SessionStatus.Idle)));
         }
      }

      private uint? GetLastInputTicks()
      {
         // This requires no permission
         var plii = new Win32API.LASTINPUTINFO();
         // GetLastInputInfo requires cbSize to hold the structure size before the call.
         plii.cbSize = (uint)Marshal.SizeOf(plii);

         return Win32API.GetLastInputInfo(ref plii) ? (uint?)plii.dwTime : null;
      }

      private void OnLormeNixQueueReceiveCompleted(object sender, ReceiveCompletedEventArgs e)
      {
         var queue = (MessageQueue)sender;
         Message message;
         lock (_lock)
         {
            // Stop disposes the queue under this lock and clears the field.
            if (queue != _lormeNixQueue)
            {
               return;
            }
            message = queue.EndReceive(e.AsyncResult);
         }

         // Bodies that are LogonNotification values are handled here; notifications other than
         // CheckMaintenanceMode are dropped.
         var backgroundMessage = message.Body as LogonNotification?;
         // Internal background message which isn't sent to the event handler.
         if (backgroundMessage != null)
         {
            if (backgroundMessage == LogonNotification.CheckMaintenanceMode)
            {
               CheckMaintenanceMode();
            }
         }
         else
         {
            // Raised on the thread that completed the receive, outside the lock, not on the
            // dispatcher.
            MessageEvent?.Invoke(this, new MessageEventArgs(message.Body));
         }
         lock (_lock)
         {
            // The receive is re-armed only if Stop has not closed this queue while the message was
            // handled.
            if (queue == _lormeNixQueue)
            {
               queue.BeginReceive();
            }
         }
      }


      /// <summary>
      /// Runs on the dispatcher thread. For any status except Idle the session is stopped before
      /// handlers run, so they see IsActive false.
      /// </summary>
      private void OnSessionEvent(SessionStatus status)
      {
         if (status != SessionStatus.Idle)
         {
            Stop();
         }

         SessionEvent?.Invoke(this, new SessionEventArgs(status));
      }


      private Timer CreateTimer(double interval, ElapsedEventHandler eventHandler)
      {
         // System.Timers.Timer repeats by default, so each timer keeps firing until DeleteTimer
         // disposes it.
         var timer = new Timer(interval);
         timer.Elapsed += eventHandler;
         timer.Start();
         return timer;
      }

      /// <summary>
      /// Nulls the caller's field through ref and ignores null, so calling it twice is harmless.
      /// </summary>
      private void DeleteTimer(ref Timer timer)
      {
         if (timer != null)
         {
            if (timer.Enabled)
            {
               timer.Stop();
            }

            timer.Dispose();
            timer = null;
         }
      }

		/// <summary>
		/// Called from Start, the database timer and queue notifications. It cancels the kick timer
		/// when no maintenance time is set, rebuilds it when the time differs from the last one
		/// seen, and leaves it alone when the time is unchanged.
		/// </summary>
		private void CheckMaintenanceMode()
		{
			lock (_lock)
			{
				// An ended session schedules nothing.
				if (!_isActive)
				{
					return;
				}

				var securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();

				if (!securitySettings.TimeToEnterMaintenanceMode.HasValue)
				{
					DeleteTimer(ref _kickTimer);
				}
				else if (!securitySettings.TimeToEnterMaintenanceMode.Value.Equals(_previousKickTime))
				{
					DeleteTimer(ref _kickTimer);

					var user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(_userId);

					var userMaintenancePriv = ManagerBCMapper.Instance.GetManagerBC<UserPermissionPrivilegeManagerBC, UserPermissionPrivilege>()
                                                .GetByParent(user).FirstOrDefault(item => item.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId);
					// Users holding a privilege for the system permission get neither a kick timer
					// nor the warning.
					if (userMaintenancePriv == null)
					{
						var timeToKick = securitySettings.TimeToEnterMaintenanceMode.Value - DateTime.UtcNow;
						// The delay never drops below FinalKickTime, e.g. a maintenance time two
						// minutes past gives -120000 ms, which is raised to 5000 ms.
						_kickTimer = CreateTimer(Math.Max(timeToKick.TotalMilliseconds, FinalKickTime), (sender, e) =>
							Application.Current.Dispatcher.BeginInvoke(new Action(() => OnSessionEvent(SessionStatus.Kicked))));

						// The warning box is shown only in interactive processes.
						if (Environment.UserInteractive)
						{
							Application.Current.Dispatcher.BeginInvoke(new Action(() => MessageBoxEx.ShowWarningMessage(securitySettings.MaintenanceNotification, string.Empty, MessageBoxEx.MessageBoxExButton.OK)));
						}
					}
				}

				// Recorded even for privileged users so later checks with the same time skip the
				// user lookups and the warning.
				_previousKickTime = securitySettings.TimeToEnterMaintenanceMode;
			}
		}

      #endregion

      #region Properties

      /// <summary>
      /// Created eagerly; the private constructor leaves this as the only instance.
      /// </summary>
      private static LogonSession _instance = new LogonSession();
      public static LogonSession Instance
      {
         get { return _instance; }
      }

      private Guid _sessionId = Guid.Empty;
      public Guid SessionId
      {
         get { return _sessionId; }
      }

      /// <summary>
      /// Value is in seconds.
      /// </summary>
      public int DatabaseWatchInterval
      {
         get { return _databaseWatchInterval; }
      }

      public bool IsActive
      {
         get { return _isActive; }
      }
      #endregion

      #region Events

      public event EventHandler<SessionEventArgs> SessionEvent;
      public event EventHandler<MessageEventArgs> MessageEvent;

      #endregion

      #region Private fields

      /// <summary>
      /// Seconds between database status checks.
      /// </summary>
      private const int _databaseWatchInterval = 10800; // 3 hrs
      private const int _idleMonitorInterval = 30; // 30 seconds.
      private const int MinutesToMillisecondsFactor = 60000;
      private const int MaximumUsageDays = 1;
      /// <summary>
      /// Milliseconds; the shortest delay before a kick.
      /// </summary>
      private const double FinalKickTime = 5000;

      private string _machineName;
      private IPAddress _ipAddress;
      private byte _processId;
      private int _idleMilliSeconds;
      private Guid _userId = Guid.Empty;
      private bool _isActive;

      private MessageQueue _lormeNixQueue;
      private Timer _actionTimer;
      private Timer _idleTimer;
      private Timer _kickTimer;
      private DateTime? _previousKickTime;

      /// <summary>
      /// Compared for equality only, so wraparound of the tick counter does not affect idle
      /// detection.
      /// </summary>
      private uint? _prevInputTicks;
      private DateTime _lastInputTime;
      /// <summary>
      /// Guards _isActive, the queue field, the timers and _previousKickTime across the timer,
      /// queue and dispatcher threads.
      /// </summary>
      private Object _lock = new object();

      #endregion
   }
}
