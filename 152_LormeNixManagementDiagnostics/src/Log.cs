using System;
using System.Text;
using NLog;

namespace LormeNix.Management.Diagnostics
{

    /*! \brief Provides methods for logging application messages.
    */
    public static class Log
    {
        #region Fields

        /// indicates whether the logger has been initialized
        private static volatile bool _isInitialized = false;

        /// indicates whether logging is enabled
        private static volatile bool _isEnabled = false;

        /// NLog logger instance
        private static NLog.ILogger _logger;

        /// logger configuration errors
        private static readonly StringBuilder _errors = new StringBuilder();

        /// current session id
        private static readonly string _sessionId = Guid.NewGuid().ToString();

        #endregion

        #region Properties

        /// returns current logger state
        internal static bool IsEnabled
        {
            get { return _isEnabled; }
        }

        /// returns current logger configuration error
        internal static string Errors
        {
            get { return _errors.ToString(); }
        }

        #endregion

        #region Startup / Shutdown

        /// <summary>
        /// Initializes application diagnostics. 
        /// </summary>
        /// <param name="config">The configuration object.</param>
        /// <param name="diagnosticsEnabled"></param>
        /// <param name="telemetryEnabled"></param>
        /// <returns>True if successful, otherwise false.</returns>
        internal static bool Initialize(Configuration config, bool diagnosticsEnabled, bool telemetryEnabled)
        {
            // Initialization happens once per process; a second call, or a null configuration,
            // returns false and leaves any existing NLog setup untouched until Shutdown clears the
            // flag.
            if (_isInitialized || config == null)
            {
                return false;
            }

            // Errors from a previous failed attempt are dropped so Errors only describes this
            // attempt, including both the first load and the retry against the default
            // configuration.
            _errors.Clear();

            // configure Nlog targets
            if (!LoadLoggerConfiguration(config))
            {
                // errors loading... revert logger configuration to default and try again
                config.RevertLoggerConfigToDefault();
                // The retry runs against the reverted default XML; if even that fails, the flag
                // stays false, so every later log call is silently ignored.
                if (!LoadLoggerConfiguration(config))
                {
                    return false;
                }
            }

            // if diagnostics are disabled, remove diagnostics targets
            if (!diagnosticsEnabled)
            {
                // Target removal happens after loading because LoadConfigurationFromXml replaces
                // the whole configuration; removing earlier would be undone by the load.
                NLog.LogManager.Configuration.RemoveTarget("asyncFile01");
            }

            // if telemetry is disabled, remove telemetry targets
            if (!telemetryEnabled)
            {
                NLog.LogManager.Configuration.RemoveTarget("appInsightsTarget");
            }

            // get the NLog logger for this assembly
            _logger = NLog.LogManager.GetLogger("log01");

            // Set last so the public log methods cannot see an initialized state while the logger
            // instance is still null.
            _isInitialized = true;

            return true;
        }

        /// <summary>
        /// Load Nlog targets.
        /// Nlog configuration errors are recorded and reported through the return value.
        /// Logger may not have initialized by Initialize call.
        /// </summary>
        /// <returns></returns>
        internal static bool LoadLoggerConfiguration(Configuration config)
        {
            // Guarded like Initialize so a configuration reload cannot replace targets underneath
            // a running logger.
            if (_isInitialized || config == null)
            {
                return false;
            }

            bool loggerConfigured = false;

            // try to reset Nlog and initialize new targets
            try
            {
                // set known gdc properties for formatting
                var licenseInfo = LormeNixLicensing.AlmedexLicensing.GetLicenseInfo();
                if (licenseInfo != null)
                {
                    // These global context values are set before the XML is loaded, so layouts in
                    // the configuration can refer to them from the first event onward.
                    NLog.GlobalDiagnosticsContext.Set("CustomerNumber", licenseInfo.CustomerNumber);
                    NLog.GlobalDiagnosticsContext.Set("CustomerName", licenseInfo.CustomerName);
                }
                else
                {
                    // Empty strings rather than leaving the keys unset, so a retry after a
                    // licensed attempt does not keep the previous customer values.
                    NLog.GlobalDiagnosticsContext.Set("CustomerNumber", string.Empty);
                    NLog.GlobalDiagnosticsContext.Set("CustomerName", string.Empty);
                }
                NLog.GlobalDiagnosticsContext.Set("CurrentProcessVersion", AppEnvironment.CurrentProcessVersion);
                NLog.GlobalDiagnosticsContext.Set("DiagnosticsDirectory", config.DiagnosticsDirectory);
                // Cast to object so the Uuid value is stored as it is rather than through a string
                // overload.
                NLog.GlobalDiagnosticsContext.Set("Uuid", (object)config.Uuid);
                // Only NLogConfigurationException is caught here; any other exception from
                // licensing or loading propagates to the caller.
                NLog.LogManager.Setup().LoadConfigurationFromXml(config.LoggerConfig);
                loggerConfigured = true;
            }

            // catch Nlog configuration errors
            catch (NLog.NLogConfigurationException e)
            {
                // record error messages to review later
                // logger may have been previously initialized so we can't use the logger directly
                _errors.AppendLine($"Failed to load the Nlog configuration. - Error: {e.Message}");
            }

            // False both when the XML is invalid and when an earlier step threw a configuration
            // exception; the message is in Errors.
            return loggerConfigured;
        }

        /// <summary>
        /// Shuts-down diagnostics and releases resources.
        /// </summary>
        internal static void Shutdown()
        {
            if (_isInitialized)
            {
                // Flags are cleared before NLog shuts down, so concurrent log calls stop at the
                // guard instead of reaching a logger that is being torn down.
                _isInitialized = false;
                _isEnabled = false;
                NLog.LogManager.Shutdown();
                _logger = null;
            }
        }

        /// <summary>
        /// Enables logging when settings require it.
        /// </summary>
        internal static void Enable()
        {
            // Enabling has no effect before Initialize succeeds, and the flag stays set until
            // Shutdown clears it.
            if (_isInitialized && !_isEnabled)
            {
                _isEnabled = true;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Log a trace level message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Trace(string message)
        {
            // Both flags must be set; Initialize alone leaves logging disabled until Enable is
            // called.
            if (_isInitialized && _isEnabled)
            {
                _logger?.Trace(message);
            }
        }

        /// <summary>
        /// Log a trace level message.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The format arguments.</param>
        public static void Trace(string format, params object[] args)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Trace(format, args);
            }
        }

        /// <summary>
        /// Log a debug level message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Debug(string message)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Debug(message);
            }
        }

        /// <summary>
        /// Log a debug level message.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The format arguments.</param>
        public static void Debug(string format, params object[] args)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Debug(format, args);
            }
        }

        /// <summary>
        /// Log an info level message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Info(string message)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Info(message);
            }
        }

        /// <summary>
        /// Log an info level message.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The format arguments.</param>
        public static void Info(string format, params object[] args)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Info(format, args);
            }
        }

        /// <summary>
        /// Log a warn level message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Warn(string message)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Warn(message);
            }
        }

        /// <summary>
        /// Log a warn level message.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The format arguments.</param>
        public static void Warn(string format, params object[] args)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Warn(format, args);
            }
        }

        /// <summary>
        /// Log an error level message.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Error(string message)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Error(message);
            }
        }

        /// <summary>
        /// Log an error level message.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The format arguments.</param>
        public static void Error(string format, params object[] args)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Error(format, args);
            }
        }

        /// <summary>
        /// Log an error level exception.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        public static void Error(Exception ex)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Error<Exception>(ex);
            }
        }

        /// <summary>
        /// Log an error level exception and message.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        /// <param name="message">The message.</param>
        public static void Error(Exception ex, string message)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Error(ex, message);
            }
        }

        /// <summary>
        /// Log an error level exception and message.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        /// <param name="format">The message format.</param>
        /// <param name="args">The format arguments.</param>
        public static void Error(Exception ex, string format, params object[] args)
        {
            if (_isInitialized && _isEnabled)
            {
                _logger?.Error(ex, format, args);
            }
        }

        /// <summary>
        /// Log a usage type event.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="callerContext">The text associated with the code scope where the event occured.</param>
        public static void LogUsage(string message, string callerContext)
        {
            // Usage events carry SessionId but no ElapsedTime, so every usage record from one
            // process run shares the same session value.
            Event(LogType.Usage, message, callerContext);
        }

        /// <summary>
        /// Log a performance type event.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="elapsedTime">The elapsed time in milliseconds.</param>
        /// <param name="callerContext">The text associated with the code scope where the event occured.</param>
        public static void LogPerformance(string message, double elapsedTime, string callerContext)
        {
            // Performance events carry ElapsedTime in milliseconds but no SessionId.
            Event(LogType.Performance, message, callerContext, elapsedTime);
        }

        #endregion

        #region Helpers

        public enum LogType
        {
            Usage,
            Performance
        }

        public static void Event(LogType logType, string message, string callerContext)
        {
            if (_isInitialized && _isEnabled)
            {
                // Events are always Info level, so a configured minimum level above Info
                // suppresses usage and performance events as well.
                var evt = new NLog.LogEventInfo(NLog.LogLevel.Info, _logger?.Name, message);
                // LogType is stored as the enum name, for example "Usage", so renaming an enum
                // member changes the recorded value.
                evt.Properties["LogType"] = logType.ToString();
                evt.Properties["SessionId"] = _sessionId;
                evt.Properties["CallerContext"] = callerContext;
                _logger?.Log(evt);
            }
        }

        private static void Event(LogType logType, string message, string callerContext, double elapsedTime)
        {
            if (_isInitialized && _isEnabled)
            {
                // Same shape as the public overload, except that ElapsedTime replaces SessionId.
                var evt = new NLog.LogEventInfo(NLog.LogLevel.Info, _logger?.Name, message);
                evt.Properties["LogType"] = logType.ToString();
                evt.Properties["ElapsedTime"] = elapsedTime;
                evt.Properties["CallerContext"] = callerContext;
                _logger?.Log(evt);
            }
        }

        #endregion

        #region Caller

        /// <summary>
        /// The full name (type and method) of the method that reads this property, for the
        /// "method|step|" messages the shells write.
        /// </summary>
        public static string CurrentMethodFullName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                var method = new System.Diagnostics.StackFrame(1, false).GetMethod();
                return method == null ? string.Empty : (method.DeclaringType == null ? method.Name : method.DeclaringType.FullName + "." + method.Name);
            }
        }

        #endregion

    }
}
