/*
 * Provides one process-wide logger, which the static constructor creates. Construction starts the
 * handler list with the event log handler, reads an optional minimum level from the 64-bit local
 * machine registry view, and picks a versioned log folder under the user's documents or under
 * common application data. Every Write call passes through WriteLog. WriteLog drops messages below
 * the configured level and hands the rest to a copy of the handler list taken under a lock, so
 * RegisterHandler can run while messages are being written.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LormeNix.Foundation.Core.Logging
{
    public sealed class SuiteLogger
    {
        private static readonly SuiteLogger _instance;
        private static readonly string _productInfoAssemblyName;

        private readonly LogLevel _logLevel;
        private readonly List<ILogHandler> _logHandlers;

        private readonly string _logFolder;

        // Public Static Surface -----------------------------------------------------------
        public static SuiteLogger Instance { get { return _instance; } }

        // Static Initialization -----------------------------------------------------------
        static SuiteLogger()
        {
            // This must be assigned before the instance is built. The constructor combines this
            // name into a path, and a null here would throw in Path.Combine, be caught, and leave
            // LogFolder null.
            _productInfoAssemblyName = "LormeNix.Infrastructure.ProductInfo.dll";

            _instance = new SuiteLogger();
        }
        private SuiteLogger()
        {
            // Start out with the event log handler
            _logHandlers = new List<ILogHandler> { new EventLogHandler() };

            // Info is the default when the registry value is missing, unreadable or not a defined
            // level name.
            _logLevel = LogLevel.Info;
            try
            {
                string configuredLogLevel = null;
                RegistryKey registryKey;
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    var lormenixKeyPath = "Software\\LormeNix Industries";
                    using (registryKey = baseKey.OpenSubKey(lormenixKeyPath, permissionCheck: RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        if (registryKey != null)
                        {
                            // A value stored as a number rather than a string yields null from the
                            // as cast and keeps the default level.
                            configuredLogLevel = registryKey.GetValue("LogLevel") as string;
                        }
                    }
                }
                LogLevel configuredValue;
                // TryParse also accepts numeric text, so "42" parses to an undefined level, which
                // IsDefined then rejects. Parsing ignores case, so "warning" selects Warning.
                if (Enum.TryParse(configuredLogLevel, true, out configuredValue) && Enum.IsDefined(typeof(LogLevel), configuredValue))
                {
                    _logLevel = configuredValue;
                }

                var productInfoPath = Path.Combine(RuntimeEnvironment.Instance.RuntimeDirectory, _productInfoAssemblyName);
                // Version.ToString(3) keeps major.minor.build; without the file the version folder
                // segment is empty and logs go directly under "LormeNix".
                var productInfoVersion = File.Exists(productInfoPath) ? AssemblyName.GetAssemblyName(productInfoPath)?.Version.ToString(3) : null;
                var appVersion = productInfoVersion ?? string.Empty;

                // Interactive sessions prefer the user's documents folder. Services, and failures
                // in the documents folder, fall back to common application data. If both fail,
                // LogFolder stays null.
                if (Environment.UserInteractive)
                {
                    _logFolder = GetSpecialFolderPath(Environment.SpecialFolder.Personal, appVersion);
                }
                if (_logFolder == null)
                {
                    _logFolder = GetSpecialFolderPath(Environment.SpecialFolder.CommonApplicationData, appVersion);
                }
            }
            catch (Exception exception)
            {
                // An exception above leaves the level and folder as far as they got, for example
                // the level already read but the folder still null. The failure is reported only
                // to the event log.
                EventLogUtils.WriteLormeNixEntry("Failed to initialize logging: " + exception, EventLogEntryType.Error);
            }
        }
        private static string GetSpecialFolderPath(Environment.SpecialFolder specialFolder, string appVersion)
        {
            try
            {
                // For example, with version 1.2.3 the path is the special folder, then a fixed
                // product folder, then 1.2.3. An existing folder is reused as it is.
                var path = Path.Combine(Environment.GetFolderPath(specialFolder), "LormeNix", appVersion);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
            catch
            { } // the folder could not be created; the caller falls back to another folder or goes without one

            return null;
        }

        // Public Members --------------------------------------------------------------------
        public LogLevel LogLevel { get { return _logLevel; } }
        /// <summary>
        /// These checks compare numeric values in the LogLevel enum. A level is enabled when the
        /// configured level's value is at or below that level's value.
        /// </summary>
        public bool IsDebugEnabled { get { return LogLevel <= LogLevel.Debug; } }
        public bool IsInfoEnabled { get { return LogLevel <= LogLevel.Info; } }
        public bool IsWarningEnabled { get { return LogLevel <= LogLevel.Warning; } }
        public bool IsErrorEnabled { get { return LogLevel <= LogLevel.Error; } }
        public bool IsFatalEnabled { get { return LogLevel <= LogLevel.Fatal; } }

        // API Members ------------------------------------------------------------------------
        public string LogFolder { get { return _logFolder; } }
        /// <summary>
        /// Synchronized with WriteLog, which enumerates a snapshot of the registered handlers.
        /// </summary>
        public void RegisterHandler<T>() where T : ILogHandler, new()  // we only allow one *instance* of each handler type
        {
            // OfType<T> also matches subclasses of T, so an already registered handler of a
            // derived type blocks adding T. A second call for the same type does nothing.
            lock (_logHandlers) { if (!_logHandlers.OfType<T>().Any()) { _logHandlers.Add(new T()); } }
        }

        public void WriteFatal(string message, IDictionary<string, object> extendedProperties = null) { WriteLog(LogLevel.Fatal, message, extendedProperties); }
        public void WriteError(string message, IDictionary<string, object> extendedProperties = null) { WriteLog(LogLevel.Error, message, extendedProperties); }
        public void WriteWarning(string message, IDictionary<string, object> extendedProperties = null) { WriteLog(LogLevel.Warning, message, extendedProperties); }
        public void WriteInfo(string message, IDictionary<string, object> extendedProperties = null) { WriteLog(LogLevel.Info, message, extendedProperties); }
        public void WriteDebug(string message, IDictionary<string, object> extendedProperties = null) { WriteLog(LogLevel.Debug, message, extendedProperties); }

        public string GetFullMessage(string message, IDictionary<string, object> extendedProperties) { return EventLogHandler.GetFullMessage(message, extendedProperties); }
        public void WriteLog(LogLevel severity, string message, IDictionary<string, object> extendedProperties)
        {
            // Don't even bother sending to handlers that basically do nothing when configured logging level is higher than whatever this log message is about.
            if ((LogLevel <= severity) && Enum.IsDefined(typeof(LogLevel), severity))
            {
                ILogHandler[] handlers;
                // Handlers are called outside the lock, so a slow handler does not block
                // RegisterHandler. A handler registered during this loop first receives the next
                // message.
                lock (_logHandlers) { handlers = _logHandlers.ToArray(); }
                foreach (var handler in handlers)
                {
                    try
                    {
                        handler.Log(severity, message, extendedProperties);
                    }
                    catch (Exception) { } // a failing handler must neither stop the other handlers nor crash the caller
                }
            }
        }
    }
}
