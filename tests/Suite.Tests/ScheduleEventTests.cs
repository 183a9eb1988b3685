using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// ScheduleEvent.exe (099): the console start that hands a scheduled operation to the management
    /// integration plug-in found beside it.
    /// </summary>
    public class ScheduleEventTests
    {
        private static int Run(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScheduleEvent.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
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
        public void AnOperationRunsThroughTheIntegrationPluginUpToTheServerAndEndsQuietly()
        {
            // Part 153's ScheduleEventAppAPI is the plug-in beside it; its model initialization goes
            // to SQL Server, which can't be had: the error is logged as info and the program ends.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LormeNix.Management.Integration.dll")));
            Assert.Equal(0, Run("Daily Run"));
        }
    }
}
