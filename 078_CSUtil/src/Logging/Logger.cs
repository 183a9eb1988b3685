/*
 * A static facade that writes messages and exceptions to one shared Serilog file logger, which is
 * built on first use. Every public method goes through LoggerHelper.LogByLevel, which maps a
 * LoggingLevel to the matching Serilog call. The LogWithContext overloads add a fixed context tag
 * and the caller's file and member before logging; the exception overload also adds the line
 * number. No setup call is needed, because the log folder is resolved and created when the logger
 * is first built.
 */
using Serilog;
using Serilog.Events;
using System;
using System.IO;
using System.Runtime.CompilerServices;

#nullable enable

namespace CSUtil.Logging
{
    public class Logger
    {
        #region Private Consts

        private static string LogFileName = "RallaVia.log";

        #endregion

        #region Private Fields
        private static ILogger? _internalLogger = null;

        /// <summary>
        /// Builds the logger on the first read and caches it in _internalLogger, so later reads
        /// return that same instance.
        /// </summary>
        private static ILogger InternalLogger
        {
            get
            {
                if (_internalLogger != null)
                {
                    return _internalLogger;
                }

                LoggerConfiguration loggerCfg = new LoggerConfiguration();

                // The folder comes from LoggerHelper.LogFolderPath, which creates the directory
                // before returning it.
                string logFilePath = Path.Combine(LoggerHelper.LogFolderPath, LogFileName);

                // Daily rolling puts a date in each file name and keeps at most 31 files. The 1
                // GiB cap stops writes to the current file once it is reached, because rolling on
                // size is not enabled. Serilog's default Information minimum still applies before
                // this Verbose sink, since no pipeline minimum is set.
                _internalLogger = loggerCfg.WriteTo.File(
                    logFilePath,
                    restrictedToMinimumLevel: LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 1_073_741_824,
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: 31
                ).CreateLogger();

                return _internalLogger;
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Logs the message as given, with no caller context, at Information unless told otherwise.
        /// </summary>
        public static void Log(string message, LoggingLevel level = LoggingLevel.Information)
        {
            LoggerHelper.LogByLevel(InternalLogger, message, level);
        }

        public static void Log(Exception e, string message, LoggingLevel level = LoggingLevel.Information)
        {
            LoggerHelper.LogByLevel(InternalLogger, e, message, level);
        }

        #endregion

        #region Enhanced Public Methods with Context Information

        /// <summary>
        /// Log a message with automatically captured context information
        /// </summary>
        /// <param name="message">The message to log</param>
        /// <param name="level">Logging level</param>
        /// <param name="callerFilePath">Automatically populated</param>
        /// <param name="callerMemberName">Automatically populated</param>
        public static void LogWithContext(string message, LoggingLevel level = LoggingLevel.Information,
            [CallerFilePath] string callerFilePath = "",
            [CallerMemberName] string callerMemberName = "")
        {
            // The line number is null here, so the tag ends with a bare colon. For example,
            // "Saved" from Run in Foo.cs becomes "Saved Core [at Foo.cs -> Run:]".
            string enhancedMessage = FormatMessageWithContext(message, callerFilePath, callerMemberName, null);
            LoggerHelper.LogByLevel(InternalLogger, enhancedMessage, level);
        }

        /// <summary>
        /// Log an exception with automatically captured context information
        /// </summary>
        /// <param name="e">The exception to log</param>
        /// <param name="message">Additional message context</param>
        /// <param name="level">Logging level</param>
        /// <param name="callerFilePath">Automatically populated</param>
        /// <param name="callerMemberName">Automatically populated</param>
        /// <param name="callerLineMember">Automatically populated</param>
        public static void LogWithContext(Exception e, string message, LoggingLevel level = LoggingLevel.Information,
            [CallerFilePath] string callerFilePath = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerLineNumber] int? callerLineMember = null)
        {
            string enhancedMessage = FormatMessageWithContext(message, callerFilePath, callerMemberName, callerLineMember);
            LoggerHelper.LogByLevel(InternalLogger, e, enhancedMessage, level);
        }

        #endregion

        #region Context Formatting Methods

        /// <summary>
        /// The result is the message, then the tag, then the source location, each separated by one
        /// space.
        /// </summary>
        private static string FormatMessageWithContext(string message, string filePath, string memberName, int? lineNumber)
        {
            // Generate user project-specific context information
            string additionalContext = FormatUserProjectContext();

            // Use LoggerHelper for the actual formatting
            return LoggerHelper.FormatMessageWithContext(message, filePath, memberName, lineNumber, additionalContext);
        }

        private static string FormatUserProjectContext()
        {
            // This fixed tag is placed after the message in every LogWithContext entry.
            return "Core";
        }

        #endregion
    }
}

#nullable disable
