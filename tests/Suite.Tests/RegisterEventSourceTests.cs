using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace Suite.Tests
{
    // Runs the program's own Main in this process, with its console output captured.
    [Collection("Console")]
    public class RegisterEventSourceTests
    {
        private static string Run(params string[] args)
        {
            Type program = Assembly.Load("LormeNix.ProductInfo.RegisterEventSource")
                .GetType("LormeNix.ProductInfo.RegisterEventSource.Program", true);
            MethodInfo main = program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                main.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Theory]
        [InlineData()]
        [InlineData("/?")]
        [InlineData("-HELP")]
        [InlineData("One", "Two")]
        public void ShowsUsageWithoutASingleSourceName(params string[] args)
        {
            Assert.StartsWith("Usage:", Run(args));
        }

        [Fact]
        public void RegistersASourceOnceThenReportsItRegistered()
        {
            string logs = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + logs);
            try
            {
                Assert.Equal("The event source 'SuiteTestSource' has been registered." + Environment.NewLine, Run("SuiteTestSource"));
                Assert.True(EventLog.SourceExists("SuiteTestSource"));
                Assert.Equal("Application", EventLog.LogNameFromSourceName("SuiteTestSource", "."));
                Assert.Equal("The event source 'SuiteTestSource' is already registered." + Environment.NewLine, Run("SuiteTestSource"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                if (Directory.Exists(logs))
                    Directory.Delete(logs, true);
            }
        }
    }
}
