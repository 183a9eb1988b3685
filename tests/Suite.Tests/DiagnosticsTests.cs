using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Management.Diagnostics;
using Xunit;

namespace Suite.Tests
{
    public class DiagnosticsTests
    {
        static string NewDataDirectory()
        {
            var dir = Path.Combine(Path.GetTempPath(), "diag-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string ReadUuid(string configFile)
        {
            var doc = new XmlDocument();
            doc.Load(configFile);
            return doc["diagnostics"]["uuid"].InnerText;
        }

        static string LogFile(string diagnosticsDir)
        {
            return Path.Combine(diagnosticsDir, $"{Process.GetCurrentProcess().ProcessName}_log_{DateTime.Now:yyyy-MM}.txt");
        }

        [Fact]
        public void InitializeWritesConfigurationAndStartupLogAndKeepsTheUuid()
        {
            var dataDir = NewDataDirectory();
            var diagnosticsDir = Path.Combine(dataDir, "Management.Diagnostics");
            var configFile = Path.Combine(diagnosticsDir, "configuration.xml");

            Service.Initialize(dataDir, true, false);
            Service.Shutdown();

            Assert.True(File.Exists(configFile));
            var uuid = ReadUuid(configFile);
            Assert.True(Guid.TryParse(uuid, out var parsed) && parsed != Guid.Empty);
            var log = File.ReadAllText(LogFile(diagnosticsDir));
            Assert.Contains("|INFO |", log);
            Assert.Contains("|Application startup|", log);
            Assert.Contains("|Application exit|", log);

            // A restart reads the same file and keeps its uuid.
            Service.Initialize(dataDir, true, false);
            Service.Shutdown();
            Assert.Equal(uuid, ReadUuid(configFile));
        }

        [Fact]
        public void MissingDataDirectoryLeavesLoggingOff()
        {
            var dataDir = Path.Combine(Path.GetTempPath(), "diag-missing-" + Guid.NewGuid().ToString("N"));

            Service.Initialize(dataDir, true, false);
            Log.Info("not written");
            Service.Shutdown();

            Assert.False(Directory.Exists(dataDir));

            // Nothing was started, so a later start with a real folder still works.
            var realDir = NewDataDirectory();
            Service.Initialize(realDir, true, false);
            Service.Shutdown();
            Assert.True(File.Exists(LogFile(Path.Combine(realDir, "Management.Diagnostics"))));
        }

        [Fact]
        public void UnusableLoggerConfigurationIsReplacedByTheDefaultAndTheUuidKept()
        {
            var dataDir = NewDataDirectory();
            var diagnosticsDir = Path.Combine(dataDir, "Management.Diagnostics");
            Directory.CreateDirectory(diagnosticsDir);
            var configFile = Path.Combine(diagnosticsDir, "configuration.xml");
            const string uuid = "93cf6fe8-9257-4566-af82-0f0e60bd3b1e";
            File.WriteAllText(configFile,
                "<diagnostics><uuid>" + uuid + "</uuid>" +
                "<nlog throwConfigExceptions=\"true\"><targets><target name=\"t\" type=\"NoSuchTarget\"/></targets></nlog></diagnostics>");

            Service.Initialize(dataDir, true, false);
            Service.Shutdown();

            Assert.Equal(uuid, ReadUuid(configFile));
            Assert.Contains("asyncFile01", File.ReadAllText(configFile));
            Assert.Contains("|Application startup|", File.ReadAllText(LogFile(diagnosticsDir)));
        }

        [Fact]
        public void DiagnosticsAndTelemetryOffWriteNoLog()
        {
            var dataDir = NewDataDirectory();
            var diagnosticsDir = Path.Combine(dataDir, "Management.Diagnostics");

            Service.Initialize(dataDir, false, false);
            Service.Shutdown();

            Assert.True(File.Exists(Path.Combine(diagnosticsDir, "configuration.xml")));
            Assert.False(File.Exists(LogFile(diagnosticsDir)));
        }

        [Fact]
        public void WritingLinesReadsTheGivenSequenceOnce()
        {
            var path = Path.Combine(NewDataDirectory(), "lines.txt");
            int reads = 0;
            var lines = new[] { "a", "b", "c" }.Select(line => { reads++; return line.ToUpperInvariant(); });

            FileSystemLogger.File.WriteAllLines(path, lines);
            Assert.Equal(3, reads);
            FileSystemLogger.File.WriteAllLines(path, lines, Encoding.UTF8);
            Assert.Equal(6, reads);
            Assert.Equal(new[] { "A", "B", "C" }, File.ReadAllLines(path));
        }
    }
}
