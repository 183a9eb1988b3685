using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using LormeNix.Configuration;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.Serialization;
using Xunit;

namespace Suite.Tests
{
    // Runs ReportingDatabaseTool's own Main in this process, with its console output captured.
    // Package paths are given relative to the program folder, as the tool resolves them there.
    [Collection("Console")]
    public class ReportingDatabaseToolTests : IDisposable
    {
        private static readonly Assembly Tool = Assembly.Load("ReportingDatabaseTool");
        private readonly string _folderName = "ReportingTests-" + Guid.NewGuid().ToString("N");

        private string Folder
        {
            get { return Path.Combine(Path.GetDirectoryName(Tool.Location), _folderName); }
        }

        public ReportingDatabaseToolTests()
        {
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        private static (int, string) Run(params string[] args)
        {
            MethodInfo main = Tool.GetType("LormeNix.Reporting.ReportingDatabaseTool.Program", true)
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return ((int)main.Invoke(null, new object[] { args }), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
                // The tool's output is one object per process: drop the closed log file it holds
                // and undo /Quiet.
                Type textOutput = Tool.GetType("LormeNix.Reporting.ReportingDatabaseTool.Runtime.TextOutput", true);
                object instance = textOutput.GetField("Instance").GetValue(null);
                textOutput.GetMethod("InitialiseLogging").Invoke(instance, new object[] { null });
                PropertyInfo destination = textOutput.GetProperty("Destination");
                destination.SetValue(instance, Enum.Parse(destination.PropertyType, "Console"));
            }
        }

        // The database a package manager reads its version from; nothing else is asked of it here.
        private sealed class VersionOnlyDatabase : IDatabaseAccessor
        {
            public DbCommand CreateCommandFromSql(string sqlQuery) => new SqlCommand(sqlQuery);
            public object ExecuteScalar(DbCommand command) => "7.3.0";
            public int ExecuteNonQuery(DbCommand command) => throw new NotSupportedException(command.CommandText);
            public IDataReader ExecuteReader(DbCommand command) => throw new NotSupportedException(command.CommandText);
            public void Dispose() { }
        }

        [Fact]
        public void HelpShowsTheSwitchesAndExitsWithZero()
        {
            var (code, output) = Run("/?");
            Assert.Equal(0, code);
            Assert.StartsWith("ReportingDatabaseTool [action] [options] [package paths]", output);
            Assert.Contains("/ContinueOnError", output);
        }

        [Fact]
        public void AMalformedCommandLineExitsWithOne()
        {
            var (code, output) = Run("/Query", "/Install");
            Assert.Equal(1, code);
            Assert.Equal("The command line is malformed: Only one action may be given." + Environment.NewLine, output);
        }

        [Fact]
        public void AnInvalidCommandLineExitsWithOne()
        {
            var (code, output) = Run();
            Assert.Equal(1, code);
            Assert.Equal("The command line is not valid: No action was given." + Environment.NewLine, output);
        }

        [Fact]
        public void QueryShowsTheHeaderOfAPackageTheManagerExported()
        {
            string path = Path.Combine(Folder, "Styles.pkg");
            using (var manager = new DbPackageManager(new VersionOnlyDatabase()))
            {
                manager.ExportPackage(new DatabasePackage(new PackageHeader(manager.DatabaseVersion)), path);
            }

            var (code, output) = Run("-query", _folderName + "/Styles.pkg");

            Assert.Equal(0, code);
            Assert.Contains("Package: " + path, output);
            Assert.Contains("Package version:  2\n", output);
            Assert.Contains("Database version: 7.3.0\n", output);
            Assert.Contains("Created by:       " + Environment.UserDomainName + "\\" + Environment.UserName + " on " + Environment.MachineName, output);
        }

        [Theory]
        [InlineData("The command line is malformed: A server was given without a database.", "/Install", "/Server", "db1")]
        [InlineData("The command line is malformed: A database was given without a server.", "/Install", "/Database", "Reports")]
        [InlineData("The command line is malformed: The switch /Server must be followed by a value.", "/Install", "/Server", "/Quiet")]
        [InlineData("The command line is malformed: /OverwriteLog needs /Log.", "/Query", "/OverwriteLog")]
        public void CommandLineRulesRejectWithTheirMessage(string message, params string[] args)
        {
            var (code, output) = Run(args);
            Assert.Equal(1, code);
            Assert.Equal(message + Environment.NewLine, output);
        }

        [Fact]
        public void MergeIsRefusedWhenTheSettingsNameNoDatabase()
        {
            // The settings last loaded stay loaded, as in the program: these name no database.
            string ini = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Imperial=Imperial plant", "[Configuration]", "Current=Imperial", "[Imperial]", "Internal units=0" });
            try
            {
                Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
                var (code, output) = Run("/Merge");
                Assert.Equal(1, code);
                Assert.Equal("The command line is not valid: No database to work on: give /Server and /Database, or configure a default database." + Environment.NewLine, output);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void QueryOfAFileThatIsNoPackageFails()
        {
            File.WriteAllText(Path.Combine(Folder, "Notes.pkg"), "not a package");
            var (code, output) = Run("/Query", _folderName);
            Assert.Equal(1, code);
            Assert.Contains("Failed to query the package '" + Path.Combine(Folder, "Notes.pkg") + "'", output);
        }

        [Fact]
        public void InstallIntoAnUnreachableDatabaseFailsAndLogsTheError()
        {
            File.WriteAllText(Path.Combine(Folder, "Notes.pkg"), "not a package");
            string log = _folderName + "/install.log";

            var (code, output) = Run("/Install", "/Server", "localhost", "/Database", "Reports", "/ContinueOnError", "/Log", log, "/Quiet", _folderName + "/Notes.pkg");

            Assert.Equal(1, code);
            Assert.Equal(string.Empty, output);
            string logged = File.ReadAllText(Path.Combine(Folder, "install.log"));
            Assert.StartsWith("Failed to connect to the database: ", logged);
            Assert.EndsWith("Unable to export table {0}" + Environment.NewLine, logged);
        }
    }
}
