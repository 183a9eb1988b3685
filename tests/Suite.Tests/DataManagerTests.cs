using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LormeNix.DataManager;
using LormeNix.DataManager.Scheduling;
using Microsoft.Win32.TaskScheduler;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// DataManager.exe (part 002): its start, command line, backup names and schedules. The
    /// program runs in a process of its own, with no display (so a WPF window or message box stops
    /// it), its configuration (LormeNix.ini, found under %WinDir%) naming a database on a closed
    /// port of this machine.
    /// </summary>
    public class DataManagerTests
    {
        private static int Run(string arguments, out string output)
        {
            string windows = Path.Combine(Path.GetTempPath(), "dm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(windows);
            File.WriteAllLines(Path.Combine(windows, "LormeNix.ini"), new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataManager.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            start.EnvironmentVariables.Remove("DISPLAY");
            start.EnvironmentVariables["WinDir"] = windows;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            try
            {
                using (Process process = Process.Start(start))
                {
                    var error = process.StandardError.ReadToEndAsync();
                    output = process.StandardOutput.ReadToEnd();
                    Assert.True(process.WaitForExit(120000));
                    output += error.Result;
                    return process.ExitCode;
                }
            }
            finally
            {
                Directory.Delete(windows, true);
            }
        }

        [Fact]
        public void AnUpgradeOfThePrimaryDatabaseStopsAtItsVersionCheck()
        {
            int exitCode = Run("/action:Upgrade /progress:No /dataSource:Primary /skipDefrag:Yes", out string output);
            Assert.Equal(1, exitCode);
            Assert.Contains("Unpacking the database scripts: 100%", output);
            // The upgrade worker's check reads the database's version first: the server is not there.
            Assert.Contains("The version of the database Main on 127.0.0.1,1 could not be read; it cannot be upgraded.", output);
            Assert.DoesNotContain("Upgrading the database", output);
        }

        [Fact]
        public void AnUnsupportedDatasetIsRefusedBeforeAnyWork()
        {
            int exitCode = Run("/action:Upgrade /progress:No /dataSource:Primary /dataSet:Bogus", out string output);
            Assert.Equal(1, exitCode);
            Assert.Contains("The dataset 'Bogus' is not supported.", output);
            Assert.DoesNotContain("could not be read", output);
            // The refusal is then shown in a message box, which needs a display.
            Assert.Contains("System.Windows.Forms", output);
        }

        [Fact]
        public void AnUnknownActionShowsTheHelpAndDoesNoWork()
        {
            int exitCode = Run("/action:Defragment /dataSource:Primary", out string output);
            Assert.Equal(1, exitCode);
            Assert.Contains("DataManager.exe /action:<Install|CreateNew|Backup|Copy|Restore|Upgrade|Reset|RunScheduledTask|SupportsDatasets>", output);
            Assert.DoesNotContain("Unpacking the database scripts", output);
        }

        [Fact]
        public void WithNoArgumentTheShellWindowOpens()
        {
            int exitCode = Run("", out string output);
            Assert.NotEqual(0, exitCode);
            // WPF does not run under Mono: the start gets as far as running the application with the shell
            // window (the PresentationFramework stand-in has the window's controls as types alone, no Run).
            Assert.Contains("System.Windows.Application.Run(System.Windows.Window)", output);
            Assert.Contains("LormeNix.DataManager.App.Main", output);
        }

        [Fact]
        public void AScheduledTaskRunStopsWhereTheTaskSchedulerOpens()
        {
            int exitCode = Run("/action:RunScheduledTask /name:Nightly", out string output);
            Assert.NotEqual(0, exitCode);
            Assert.Contains("ScheduledTasksManager.Load", output);
            Assert.Contains("Microsoft.Win32.TaskScheduler.TaskService..ctor", output);
            Assert.DoesNotContain("No scheduled task named", output);
        }

        [Fact]
        public void StandardBackupFileNamesCarryTheDataManagerMark()
        {
            Assert.Equal("Jobs_DM.bak", FilePathViewModel.GetStandardBackupFileName("Jobs"));
            Assert.Equal("Jobs_DM_Lite.bak", FilePathViewModel.GetStandardBackupFileName("Jobs", isLite: true));
        }

        [Fact]
        public void AWeeklyScheduleHoldsOneTimeAndMatchesOnlyItsOwnInterval()
        {
            var weekly = new WeeklyTriggerInfo
            {
                DaysOfTheWeek = DaysOfTheWeek.Monday | DaysOfTheWeek.Friday,
                WeeklyInterval = 2,
                StartDate = new DateTime(2025, 1, 6),
                ExecuteTime = new TimeSpan(2, 0, 0),
            };
            weekly.MultipleExecuteTimes.Add(new TimeSpan(2, 0, 0));
            weekly.MultipleExecuteTimes.Add(new TimeSpan(14, 0, 0));
            weekly.HasMultipleExecuteTimes = true;

            // Only a daily schedule takes several times a day.
            Assert.False(weekly.HasMultipleExecuteTimes);
            var trigger = Assert.IsType<WeeklyTrigger>(weekly.CreateTriggers().Single());
            Assert.Equal(new DateTime(2025, 1, 6, 2, 0, 0), trigger.StartBoundary);
            Assert.Equal(2, trigger.WeeksInterval);
            Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, trigger.DaysOfWeek);
            Assert.True(weekly.IsEquivalentTo(trigger));
            Assert.False(weekly.IsEquivalentTo(new WeeklyTrigger(DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, 1) { StartBoundary = trigger.StartBoundary }));
        }

        [Fact]
        public void AMonthlyScheduleOnTheLastDayIsNotOneOnTheFirstDay()
        {
            var monthly = new MonthlyTriggerInfo { StartDate = new DateTime(2025, 1, 6), ExecuteTime = new TimeSpan(2, 0, 0), RunOnLastDay = true };
            var firstDay = new MonthlyTrigger(1, MonthsOfTheYear.AllMonths) { StartBoundary = new DateTime(2025, 1, 6, 2, 0, 0) };

            // The scheduler's day-1 trigger does not stand for the last-day schedule, so it is replaced.
            Assert.False(monthly.IsEquivalentTo(firstDay));
            // Choosing day 1 leaves last-day mode.
            monthly.DayOfMonth = 1;
            Assert.False(monthly.RunOnLastDay);
            Assert.True(monthly.IsEquivalentTo(firstDay));
        }

        [Fact]
        public void ADailyScheduleWithTwoTimesGivesATriggerForEach()
        {
            var daily = new DailyTriggerInfo { StartDate = new DateTime(2025, 1, 6), ExecuteTime = new TimeSpan(2, 0, 0) };
            daily.HasMultipleExecuteTimes = true;
            daily.MultipleExecuteTimes.Add(new TimeSpan(14, 0, 0));

            var triggers = daily.CreateTriggers().Cast<DailyTrigger>().ToList();
            Assert.Equal(new[] { new DateTime(2025, 1, 6, 2, 0, 0), new DateTime(2025, 1, 6, 14, 0, 0) }, triggers.Select(t => t.StartBoundary));
            Assert.True(daily.IsEquivalentTo(triggers[1]));
        }

        // The navigation tree as DataManagerTree binds it: its bindings read the model's nodes and
        // selection command when the model becomes its DataContext (neither raises a change later).
        private sealed class Tree : IDataManagerTree
        {
            public System.Collections.Generic.List<NavigationItem> Nodes;
            public object Command;
            private DataManagerTreeViewModel _viewModel;

            public DataManagerTreeViewModel ViewModel
            {
                get { return _viewModel; }
                set { _viewModel = value; Nodes = value.TreeNodes; Command = value.SelectedItemChangedCommand; }
            }
        }

        [Fact]
        public void TheTreeGetsItsModelWithTheNodesAndTheSelectionCommandInPlace()
        {
            var tree = new Tree();
            var model = new DataManagerTreeViewModel(tree, new Prism.Events.EventAggregator(), null);
            Assert.Same(model, tree.ViewModel);
            Assert.Equal(NavigationItem.DatabaseMaintenance, Assert.Single(tree.Nodes));
            Assert.Same(model.SelectedItemChangedCommand, tree.Command);
        }
    }
}
