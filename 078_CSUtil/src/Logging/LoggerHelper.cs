#nullable enable

using System;
using System.IO;

namespace CSUtil.Logging
{
    /// <summary>
    /// Has no Verbose member, so Debug is the lowest level callers can request.
    /// </summary>
    public enum LoggingLevel
    {
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
    }

    /// <summary>
    /// A logger support that supports serilog format
    /// </summary>
    public static class LoggerHelper
    {
        
        public static readonly string KEY_LOG_PATH = "logger:path";

        /// <summary>
        /// Gets the log folder path and creates the folder if it does not exist.
        /// Falls back to the default path when access is denied.
        /// </summary>
        public static string LogFolderPath
        {
            // Both branches resolve to the same folder as GetDefaultLogPath. CreateDirectory does
            // nothing when the folder already exists.
            get
            {
                var folderPath = "C:\\ProgramData\\RallaViaService\\";

                if (string.IsNullOrEmpty(folderPath))
                {
                    folderPath = GetDefaultLogPath();
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(folderPath);
                        return folderPath;
                    }
                    catch(UnauthorizedAccessException)
                    { 
                        // Continue creating default path
                        folderPath = GetDefaultLogPath();
                    }
                }

                Directory.CreateDirectory(folderPath);
                
                return folderPath;
            }
        }

        public static string GetDefaultLogPath() => "C:\\ProgramData\\RallaViaService\\";

        #region Context Formatting Methods

        /// <summary>
        /// Format log message with context information including file path, member name, and line number
        /// </summary>
        /// <param name="message">The original log message</param>
        /// <param name="filePath">Source file path (automatically populated)</param>
        /// <param name="memberName">Calling method name (automatically populated)</param>
        /// <param name="lineNumber">Line number (automatically populated or provided manually)</param>
        /// <param name="additionalContext">Additional environment information (project name, directory, etc.)</param>
        /// <returns>Formatted message with compact single-line context</returns>
        public static string FormatMessageWithContext(string message, string? filePath, string? memberName,
            int? lineNumber, string additionalContext = "")
        {
            // The order is message, then additional context, then source location, each separated
            // by one space. Example: "Saved", "Core", Foo.cs, Bar, 12 gives "Saved Core [at Foo.cs
            // -> Bar:12]".
            var formattedMessage = message;

            if (!string.IsNullOrEmpty(additionalContext))
            {
                formattedMessage += $" {additionalContext}";
            }

            string baseFormat = FormatSourceCodeContext(filePath, memberName, lineNumber);

            // Appended even when the source context is empty, which leaves a trailing space.
            formattedMessage += $" {baseFormat}"; 

            return formattedMessage;
        }

        /// <summary>
        /// Format source code context information
        /// </summary>
        private static string FormatSourceCodeContext(string? filePath, string? memberName, int? lineNumber)
        {
            // The bracket is dropped only when all three values are missing. Any single value
            // gives the full bracket, with blanks for the rest.
            if (string.IsNullOrEmpty(filePath) && string.IsNullOrEmpty(memberName) && !lineNumber.HasValue)
                return "";

            // Keeps only the file name, so the directories where the code was built stay out of
            // the log.
            var fileName = Path.GetFileName(filePath);

            return $"[at {fileName} -> {memberName}:{lineNumber}]";
        }

        #endregion

        /// <summary>
        /// Values outside the enum match no case, and nothing is logged.
        /// </summary>
        public static void LogByLevel(Serilog.ILogger logger, string message, LoggingLevel level)
        {
            switch (level)
            { 
                case LoggingLevel.Debug:
                    logger.Debug(message);
                    break;
                case LoggingLevel.Information:
                    logger.Information(message);
                    break;
                case LoggingLevel.Warning:
                    logger.Warning(message);
                    break;
                case LoggingLevel.Error:
                    logger.Error(message);
                    break;
                case LoggingLevel.Fatal:
                    logger.Fatal(message);
                    break;
            }
        }

        /// <summary>
        /// Same mapping as above, but with the exception passed along so Serilog renders its stack
        /// trace through the {Exception} token of the output template.
        /// </summary>
        public static void LogByLevel(Serilog.ILogger logger, Exception e, string message, LoggingLevel level)
        {
            switch (level)
            {
                case LoggingLevel.Debug:
                    logger.Debug(e, message);
                    break;
                case LoggingLevel.Information:
                    logger.Information(e, message);
                    break;
                case LoggingLevel.Warning:
                    logger.Warning(e, message);
                    break;
                case LoggingLevel.Error:
                    logger.Error(e, message);
                    break;
                case LoggingLevel.Fatal:
                    logger.Fatal(e, message);
                    break;
            }
        }
    }
}
#nullable disable
