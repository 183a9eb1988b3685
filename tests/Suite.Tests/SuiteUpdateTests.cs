using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Suite.Tests
{
    // An Xvfb screen for the Windows Forms program (part 121), started and ended by this fixture.
    public sealed class SuiteUpdateDisplay : IDisposable
    {
        private readonly Process _xvfb;

        public SuiteUpdateDisplay()
        {
            _xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp -screen 0 1024x768x24")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Name = ":" + _xvfb.StandardOutput.ReadLine().Trim();
        }

        public string Name { get; }

        public void Dispose()
        {
            _xvfb.Kill();
            _xvfb.WaitForExit();
        }
    }

    // Runs SuiteUpdate.exe as its own process under Mono, with the installs it finds registered in a
    // registry (MONO_REGISTRY_PATH) and a home folder (its log) of the test's own.
    public class SuiteUpdateTests : IClassFixture<SuiteUpdateDisplay>, IDisposable
    {
        private const string UpToDateVersion = "1.0.0.0.Update1";
        private readonly SuiteUpdateDisplay _display;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "SuiteUpdateTests-" + Guid.NewGuid().ToString("N"));

        public SuiteUpdateTests(SuiteUpdateDisplay display)
        {
            _display = display;
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private string LogText
        {
            get
            {
                string log = Path.Combine(_root, "home", "LormeNix", "Update", "1.0.0 Update 1.txt");
                return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
            }
        }

        private Process Start(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SuiteUpdate.exe") + "\" " +
                                                     string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false
            };
            start.EnvironmentVariables["DISPLAY"] = _display.Name;
            start.EnvironmentVariables["HOME"] = Path.Combine(_root, "home");
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(_root, "registry");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TMPDIR"] = _root;
            return Process.Start(start);
        }

        private void Run(params string[] args)
        {
            using (Process process = Start(args))
            {
                Assert.True(process.WaitForExit(120000), "SuiteUpdate.exe did not end");
            }
        }

        // Waits until the log holds what is looked for while the program keeps its window open, then ends it.
        private void RunUntilLogged(Func<string, bool> logged, params string[] args)
        {
            using (Process process = Start(args))
            {
                for (int i = 0; i < 240 && !logged(LogText) && !process.HasExited; i++)
                    Thread.Sleep(500);
                bool open = !process.HasExited;
                if (open)
                    process.Kill();
                Assert.True(open, "SuiteUpdate.exe ended instead of waiting in its window");
            }
        }

        // An installed suite: Programs holds the core and product-info assemblies, and the
        // uninstall list of the registry names the folder.
        private string Install(string name)
        {
            string folder = Path.Combine(_root, name);
            string programs = Path.Combine(folder, "Programs");
            Directory.CreateDirectory(programs);
            foreach (string assembly in new[] { "LormeNix.Infrastructure.Core.dll", "LormeNix.Infrastructure.ProductInfo.dll", "LormeNix.Foundation.Core.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembly), Path.Combine(programs, assembly));

            string key = Path.Combine(_root, "registry", "LocalMachine", "software", "wow6432node", "microsoft", "windows", "currentversion", "uninstall", name.ToLowerInvariant());
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"ProductGuid\" type=\"string\">{00000000-0000-0000-0000-000000000000}</value>" +
                "<value name=\"InstallLocation\" type=\"string\">" + folder + "</value></values>");
            return folder;
        }

        private static string Version(string folder)
        {
            return FileVersionInfo.GetVersionInfo(Path.Combine(folder, "Programs", "LormeNix.Infrastructure.Core.dll")).ProductVersion;
        }

        [Fact]
        public void ExtractWritesTheUpdatePackage()
        {
            string target = Path.Combine(_root, "extract", "here");

            Run("/EXTRACT=" + target);

            using (ZipArchive package = ZipFile.OpenRead(Path.Combine(target, "Update.zip")))
            {
                ZipArchiveEntry core = package.GetEntry("Programs/LormeNix.Infrastructure.Core.dll");
                Assert.NotNull(core);
                string extracted = Path.Combine(_root, "core.dll");
                core.ExtractToFile(extracted);
                Assert.Equal(UpToDateVersion, FileVersionInfo.GetVersionInfo(extracted).ProductVersion);
            }
        }

        [Fact]
        public void WindowListsEachInstalledFolderWithItsState()
        {
            string older = Install("Older");
            string current = Install("Current");
            Run("/EXTRACT=" + Path.Combine(_root, "package"));
            using (ZipArchive package = ZipFile.OpenRead(Path.Combine(_root, "package", "Update.zip")))
                package.GetEntry("Programs/LormeNix.Infrastructure.Core.dll").ExtractToFile(Path.Combine(current, "Programs", "LormeNix.Infrastructure.Core.dll"), true);

            // No argument: the window, which logs each folder's state as it lists it.
            RunUntilLogged(log => Regex.Matches(log, "The status for this instance is").Count == 2);
            // The log holds what the window lists: each folder, then its state.
            Assert.Contains("Verifying: " + current + Environment.NewLine, LogText);
            Assert.Matches(Regex.Escape("Verifying: " + older) + @"\r?\n(.*\r?\n)*?.*The status for this instance is: IsMissingLormeNixIni", LogText);
            Assert.Matches(Regex.Escape("Verifying: " + current) + @"\r?\n(.*\r?\n)*?.*The status for this instance is: UpToDate", LogText);
        }

        [Fact]
        public void WindowListsAFolderWhoseDatabaseIsOfflineAsNotUpdatable()
        {
            string older = Install("Older");
            const string offline = "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";
            File.WriteAllLines(Path.Combine(older, "Programs", "lormenix.ini"), new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", offline, offline.Replace("DBDefault", "DBSecondary") });

            RunUntilLogged(log => log.Contains("The status for this instance is"));

            Assert.Contains("The status for this instance is: HasDirtyDatabase", LogText);
        }

        [Fact]
        public void SilentUpdateLeavesAFolderWithoutItsSettingsFileAsItWas()
        {
            string older = Install("Older");

            Run("/DIRECTORY=" + older);

            Assert.Contains("Command line directories to update = " + older, LogText);
            Assert.DoesNotContain("Found valid directory to update", LogText);
            Assert.Equal("1.0.0.0", Version(older));
        }

        [Fact]
        public void RefusesTwoArguments()
        {
            string target = Path.Combine(_root, "extract");

            RunUntilLogged(log => log.Contains("Invalid argument(s)"), "/EXTRACT=" + target, "/EXTRACT=" + target);

            Assert.Contains("Invalid argument(s) for the Suite Update Utility. /EXTRACT=" + target + " /EXTRACT=" + target, LogText);
            Assert.False(Directory.Exists(target));
        }
    }
}
