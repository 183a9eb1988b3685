using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.Remoting;
using Daldaren.Shared.UI;
using Daldaren.UI;
using Daldaren.UI.Views.SearchAndView;
using DevComponents.DotNetBar;
using Xunit;

namespace Suite.Tests
{
    // UI.exe (part 020), the suite's main program: its start, its command line, its main window on
    // the DotNetBar stand-in, and the drawing views' fast pan cursors.
    public sealed class DaldarenUITests
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

        [Fact]
        public void TheStartEndsWithNoWindowWhenTheLicenceRefuses()
        {
            // Program.Main asks the licence first; the licensing stand-in refuses, so the program
            // ends with 0 before it reads its command line.
            Assert.False(SecurityChecker.IsProductLicensed);
            string folder = Path.GetDirectoryName(typeof(MainFrame).Assembly.Location);
            var start = new ProcessStartInfo("mono", "UI.exe -j\"House A\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var program = Process.Start(start))
            {
                program.StandardOutput.ReadToEnd();
                program.StandardError.ReadToEnd();
                Assert.True(program.WaitForExit(60000));
                Assert.Equal(0, program.ExitCode);
            }
        }

        private static CommandLineArgs CommandLine(params string[] args)
        {
            var commandLine = (CommandLineArgs)Activator.CreateInstance(typeof(CommandLineArgs), true);
            string[] exact = new[] { "UI.exe" }.Concat(args).ToArray();
            typeof(CommandLineArgs).GetField("_argsExact", Hidden).SetValue(commandLine, exact);
            typeof(CommandLineArgs).GetField("_argsLower", Hidden).SetValue(commandLine, exact.Select(arg => arg.ToLower()).ToArray());
            return commandLine;
        }

        [Fact]
        public void TheCommandLineGivesAValueWithItsCaseKeptAndMatchesSwitchesWhole()
        {
            Assert.True(CommandLine("-help", "-J=C:\\Jobs\\House A.job").CheckForArgument("-j=", out string job));
            Assert.Equal("C:\\Jobs\\House A.job", job);

            // A bare prefix gives no value; -help is not -h, which turns the splash off in any case.
            Assert.False(CommandLine("-j=").CheckForArgument("-j=", out job));
            Assert.Equal(string.Empty, job);
            Assert.False(CommandLine("-help").CheckForSplashToggleOff());
            Assert.True(CommandLine("/H").CheckForSplashToggleOff());
        }

        [Fact]
        public void TheMainWindowOpensWithItsRibbonAndDockSitesAndCloses()
        {
            // The program's services as the start gets them from ServiceManager.dll (fresh ones: another
            // test may have made services without windows), and the frame's handlers given to them.
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            IServices services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
            typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program").GetField("services", Hidden).SetValue(null, services);
            try
            {
                var frame = (MainFrame)Activator.CreateInstance(typeof(MainFrame), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null }, null);
                JobServicesTests.ReportingItsThreadsExceptions(() =>
                {
                    services.UIServices.AddLocalCommandHandlers(frame.Handlers, new AsyncExecutor());
                    frame.Show();
                    Application.DoEvents();

                    // The window's own commands reach the portal: the ribbon's list, and the "show all
                    // windows" command (under the window menu) by its id.
                    Assert.NotEmpty(services.UIServices.GetAllCommands());
                    Assert.True(services.UIServices.AppPortal.TryGetCommandFromGuid(new Guid("8CBAF494-3363-4533-8F04-9352A654D875"), null, out Command _));

                    object commandUI = typeof(MainFrame).GetField("commandUI", Hidden).GetValue(frame);
                    Control Field(string name) => (Control)commandUI.GetType().GetField(name, Hidden).GetValue(commandUI);
                    Assert.Same(frame, Field("ribbonControlMain").Parent);
                    Assert.Equal(
                        new[] { DockStyle.Left, DockStyle.Right, DockStyle.Top, DockStyle.Bottom },
                        new[] { "barLeftDockSite", "barRightDockSite", "barTopDockSite", "barBottomDockSite" }.Select(name => Field(name)).Where(site => site.Parent == frame).Select(site => site.Dock).ToArray());

                    // The factory layout docks no window, so each window the frame registers (the job
                    // tree among them) gets a dock window of its own.
                    var bars = ((DotNetBarManager)commandUI.GetType().GetField("dotNetBarManager", Hidden).GetValue(commandUI)).Bars.Cast<Bar>().ToList();
                    Control jobTree = (Control)typeof(MainFrame).GetField("jobTree", Hidden).GetValue(frame);
                    Assert.Contains(bars, bar => bar.LayoutType == eLayoutType.DockContainer && bar.Contains(jobTree));
                }, frame.Close);
                Assert.True(frame.IsDisposed);
            }
            finally
            {
                services.ShutDown();
                typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program").GetField("services", Hidden).SetValue(null, null);
            }
        }

        // The search and view's group chooser tree filled again with the groups of now: it holds them
        // alone, each checked as the map says (before, the first tree stayed first, and the groups'
        // new places were read in it).
        [Fact]
        public void TheGroupChoosersTreeFilledAgainHoldsTheNewGroupsAlone()
        {
            var roof = new ModelDataGroupKey(ModelDataGroup.RoofTruss);
            var floor = new ModelDataGroupKey(ModelDataGroup.FloorTruss);
            using (var tree = new GroupChooserTreeView())
            {
                tree.PopulateTree(new Dictionary<ModelDataGroupKey, bool> { { roof, true } });
                tree.PopulateTree(new Dictionary<ModelDataGroupKey, bool> { { roof, true }, { floor, false } });
                Assert.Single(tree.Nodes);
                Assert.True(tree.GetGroupVisibility(roof));
                Assert.False(tree.GetGroupVisibility(floor));
            }
        }

        // In the group chooser, a click on the box of the one group left unchecked under its kind checks
        // the kind's box (before, it was left partly checked).
        [Fact]
        public void CheckingTheLastUncheckedGroupOfAKindInTheGroupChooserChecksTheKind()
        {
            var roof = new ModelDataGroupKey(ModelDataGroup.RoofTruss);
            var floor = new ModelDataGroupKey(ModelDataGroup.FloorTruss);
            using (var tree = new GroupChooserTreeView())
            {
                tree.PopulateTree(new Dictionary<ModelDataGroupKey, bool> { { roof, true }, { floor, false } });
                var members = (MultiStateTreeNode)tree.Nodes[0].Nodes[ModelDataGroupCategory.Member.ToString()];
                Assert.Equal(MultiStateTreeNode.CheckStatus.Indeterminate, members.Status);
                tree.ToggleNode(members.Nodes.Cast<MultiStateTreeNode>().Single(node => node.Tag == floor), TreeViewAction.ByMouse);
                Assert.True(tree.GetGroupVisibility(floor));
                Assert.Equal(MultiStateTreeNode.CheckStatus.Checked, members.Status);
            }
        }

        [Fact]
        public void TheDrawingViewsBuildTheFiveFastPanCursorsFromTheResourceBytes()
        {
            RuntimeHelpers.RunClassConstructor(typeof(DrawingViewCursor).TypeHandle);
            Cursor[] cursors = new[] { "Off", "Low", "Medium", "High", "UltraHigh" }
                .Select(level => (Cursor)typeof(DrawingViewCursor).GetField("cursorFastPanZoom" + level, Hidden).GetValue(null))
                .ToArray();
            Assert.All(cursors, Assert.NotNull);
            Assert.Equal(5, cursors.Distinct().Count());
        }
    }
}
