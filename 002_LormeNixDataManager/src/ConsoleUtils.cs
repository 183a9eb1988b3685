/*
 * Sends messages either to the suite logger or to standard output, depending on whether the
 * process runs in an interactive session. Every message gets a timestamp and process id prefix,
 * and the same prefix is used when messages are collected into a StringBuilder for later output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using LormeNix.Foundation.Core.Logging;
using LormeNix.MasterData.BLL.Common;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Utiltity class for disambiguating the console and application log.
    /// </summary>
    internal static class ConsoleUtils
    {
        /// <summary>
        /// Read once when the class is first used, so every message from this process carries the
        /// same id.
        /// </summary>
        private static readonly int _processId = Process.GetCurrentProcess().Id;

        public static void WriteToLogOrConsole(string s, LogLevel severity, IDictionary<string, object> extendedProperties = null)
        {
            string message = FormatMessage(s);
            // In an interactive session the severity and extended properties go to SuiteLogger.
            // Otherwise the message and each property, one tab-indented "key: value" line per
            // pair, are written to the console, and the severity is dropped.
            if (Environment.UserInteractive)
            {
                SuiteLogger.Instance.WriteLog(severity, message, extendedProperties);
            }
            else
            {
                // Command line output doensn't support the concept of log levels
                Console.WriteLine(message);
                if (extendedProperties != null)
                {
                    foreach (var pair in extendedProperties) Console.WriteLine("\t" + pair.Key + ": " + (pair.Value?.ToString() ?? string.Empty));
                }
            }
        }

        public static void AppendStringToStringBuilder(StringBuilder sb, string s)
        {
            // A null builder is ignored, so callers can pass null to discard messages.
            sb?.AppendLine(FormatMessage(s));
        }

        private static string FormatMessage(string msg)
        {
            // Produces text in the form "[local time] (Process Id 4120) message", with the time
            // taken from DateTime.Now when the message is formatted.
            return string.Format("[{0}] (Process Id {1}) {2}", DateTime.Now, _processId, msg);
        }
    }
}
