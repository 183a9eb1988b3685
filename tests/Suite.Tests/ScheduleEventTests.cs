using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// ScheduleEvent.exe (099): the console start that hands a scheduled operation to the management
    /// integration plug-in found beside it.
    /// </summary>
    public class ScheduleEventTests
    {
        private static int Run(string arguments, string eventLog = null)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScheduleEvent.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The program's log goes to the event log, which Mono keeps in files under this folder.
            if (eventLog != null)
                start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + eventLog;
            using (Process process = Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Equal("", error);
                return process.ExitCode;
            }
        }

        [Fact]
        public void WithNoArgumentNothingLoadsAndItEnds()
        {
            Assert.Equal(0, Run(""));
        }

        [Fact]
        public void AnOperationRunsThroughTheIntegrationPluginUpToTheServerAndEndsWithAnError()
        {
            // Part 153's ScheduleEventAppAPI is the plug-in beside it (found although the assembly
            // holds a WPF view). Its start checks the database (DBVersionChecker.TestDbConnection),
            // the first server call: the transaction finds no connection, which the transaction
            // manager logs as an error; the plug-in's failed start is logged as an error too, and the
            // program ends with exit code 1, so the scheduler sees the run fail.
            string logs = Path.Combine(Path.GetTempPath(), "scheduleevent-" + Guid.NewGuid().ToString("N"));
            try
            {
                Assert.Equal(1, Run("Daily Run", logs));
                string[] entries = Directory.GetFiles(Path.Combine(logs, "Application")).Select(File.ReadAllText).ToArray();
                Assert.Contains(entries, entry => entry.Contains("EntryType: 1") && entry.Contains("DatabaseNotFoundException") && entry.Contains("TransactionManager.ExecuteCustomFunction")
                    && !entry.Contains("Exception has been thrown by the target of an invocation."));
                Assert.Contains(entries, entry => entry.Contains("EntryType: 1") && entry.Contains("Exception has been thrown by the target of an invocation."));
            }
            finally
            {
                if (Directory.Exists(logs))
                    Directory.Delete(logs, true);
            }
        }
    }
}
