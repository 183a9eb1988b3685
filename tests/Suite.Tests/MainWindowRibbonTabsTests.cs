using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Remoting;
using Daldaren.UI;
using Daldaren.UI.LocalCommandHandlers;
using Daldaren.UI.ScreenLayouts;
using DevComponents.DotNetBar;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // UI.exe's ribbon (part 020) built from the shipped layout that the ribbon layout setting's
    // defaults read (RibbonsLayout.xml), and its File button's backstage on the DotNetBar stand-in;
    // the buttons' texts, and the grid of Tools > All Settings.
    public sealed class MainWindowRibbonTabsTests
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

        private static void WithMainWindow(Action<MainFrame, IServices, RibbonControl> use)
        {
            // As the start makes them (behind the licence): ServiceManager.dll's services, the
            // frame, and the frame's handlers given to the services.
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            IServices services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
            FieldInfo programServices = typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program").GetField("services", Hidden);
            programServices.SetValue(null, services);
            try
            {
                var frame = (MainFrame)Activator.CreateInstance(typeof(MainFrame), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null }, null);
                JobServicesTests.ReportingItsThreadsExceptions(() =>
                {
                    services.UIServices.AddLocalCommandHandlers(frame.Handlers, new AsyncExecutor());
                    frame.Show();
                    Application.DoEvents();
                    // The first idle pass of the message loop builds the ribbon.
                    Application.RaiseIdle(EventArgs.Empty);
                    Application.DoEvents();
                    object commandUI = typeof(MainFrame).GetField("commandUI", Hidden).GetValue(frame);
                    use(frame, services, (RibbonControl)commandUI.GetType().GetField("ribbonControlMain", Hidden).GetValue(commandUI));
                }, frame.Close);
            }
            finally
            {
                services.ShutDown();
                programServices.SetValue(null, null);
            }
        }

        private static IEnumerable<ButtonItem> Buttons(IEnumerable<BaseItem> items)
        {
            foreach (BaseItem item in items)
            {
                if (item is ButtonItem button)
                    yield return button;
                foreach (ButtonItem subItem in Buttons(item.SubItems.Cast<BaseItem>()))
                    yield return subItem;
            }
        }

        [Fact]
        public void TheMainWindowShowsItsTabsNoBackstageUntilFileAndACommandFromATabReachesThePortal()
        {
            WithMainWindow((frame, services, ribbon) =>
            {
                List<RibbonTabItem> tabs = ribbon.Items.OfType<RibbonTabItem>().ToList();
                Assert.Contains(tabs, tab => tab.Text == "Window" && tab.Visible);

                // Every command the window offers (one that may be shown and has its text) is on a tab;
                // the windows' show/hide toggles, which get a new identity each run
                // (WindowVisibilityManager), as the split button of the views command that holds them.
                object commandUI = typeof(MainFrame).GetField("commandUI", Hidden).GetValue(frame);
                var tree = (CommandTree)commandUI.GetType().GetProperty("CommandTree", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(commandUI);
                var offered = new Dictionary<Guid, Command>();
                CommandInterface.BuildRibbonLookupTable(frame.UICommands().AllCommands, offered, true);
                Assert.Contains(offered.Values, command => command.CommandName.StartsWith("WinVisibility_"));
                IEnumerable<Guid> onTabs = tabs.SelectMany(tab => Buttons(tab.Panel.Controls.OfType<RibbonBar>().SelectMany(bar => bar.Items.Cast<BaseItem>())))
                    .Select(button => ((ICommandTag)button.Tag).UniqueID);
                Assert.NotEmpty(offered);
                Assert.Empty(offered.Keys.Except(tree.TabSet.Select(page => page.CommandID)).Except(onTabs));

                ApplicationButton file = ribbon.Items.OfType<ApplicationButton>().Single();
                Assert.False(file.Expanded);
                Assert.False(file.BackstageTab.Visible);
                file.RaiseClick();
                Assert.True(file.BackstageTab.Visible);
                file.RaiseClick();
                Assert.False(file.BackstageTab.Visible);

                // The first command of the Window tab that runs with no job open.
                RibbonTabItem window = tabs.Single(tab => tab.Text == "Window");
                window.Checked = true;
                Application.RaiseIdle(EventArgs.Empty);
                ButtonItem first = Buttons(window.Panel.Controls.OfType<RibbonBar>().SelectMany(bar => bar.Items.Cast<BaseItem>())).First(button => button.Enabled);
                var routed = new List<Command>();
                services.UIServices.AppPortal.CommandRoutingBegin += (command, viewRouter, input) => routed.Add(command);
                first.RaiseClick();
                Assert.Equal(MenuCategories.Window, Assert.Single(routed).MenuCategory);
            });
        }

        [Fact]
        public void EachButtonTheTabsShowWithNoJobHasItsText()
        {
            WithMainWindow((frame, services, ribbon) =>
            {
                // Each tab's buttons as the window shows them once the tab is chosen.
                var shown = new List<ButtonItem>();
                foreach (RibbonTabItem tab in ribbon.Items.OfType<RibbonTabItem>())
                {
                    tab.Checked = true;
                    Application.RaiseIdle(EventArgs.Empty);
                    shown.AddRange(Buttons(tab.Panel.Controls.OfType<RibbonBar>().SelectMany(bar => bar.Items.Cast<BaseItem>())).Where(button => button.Visible));
                }
                Assert.Contains(shown, button => button.Text == "All Settings");
                Assert.Contains(shown, button => button.Text == "Customize Ribbons");
                Assert.DoesNotContain(shown, button => string.IsNullOrEmpty(button.Text));
            });
        }

        [Fact]
        public void ToolsAllSettingsGivesItsGridOfProgramLibraryAndFacilitySettings()
        {
            WithMainWindow((frame, services, ribbon) =>
            {
                // As the window routes Tools > All Settings to its handler and asks it for its grid; the
                // facility settings are looked up among the loaded types, some of which Mono can't load.
                var handler = frame.Handlers.OfType<SchemeTemplateCommandHandler>().Single();
                Assert.True(services.UIServices.AppPortal.TryGetCommandFromGuid(new Guid("C175D539-88BD-4ABC-A279-0530CB79AE8C"), null, out Command allSettings));
                handler.RouteCommand(allSettings, ViewType.All);
                CommandStep step = handler.GetNextCommandStep();
                Assert.Equal(new[] { "Program Settings", "Library Manager", "Facility Settings" },
                    step.ModalGridStyle.Properties.OfType<PropertyGridListContainer>().Select(category => category.ContainerName));
            });
        }

        // Tools > All Settings, which is offered without a permission check, for a user who may not
        // update the settings (here no user is logged on, so none is granted): every category is read-only.
        [Fact]
        public void ToolsAllSettingsIsReadOnlyForAUserWhoMayNotUpdateTheSettings()
        {
            WithMainWindow((frame, services, ribbon) =>
            {
                var handler = frame.Handlers.OfType<SchemeTemplateCommandHandler>().Single();
                Assert.True(services.UIServices.AppPortal.TryGetCommandFromGuid(new Guid("C175D539-88BD-4ABC-A279-0530CB79AE8C"), null, out Command allSettings));
                handler.RouteCommand(allSettings, ViewType.All);
                CommandStep step = handler.GetNextCommandStep();
                Assert.All(step.ModalGridStyle.Properties.OfType<PropertyGridListContainer>(), category => Assert.True(category.ReadOnly, category.ContainerName));
            });
        }

        // Tools > Customize Ribbons, its dialog made as CommandInterface.OnCustomizeRibbon makes it, on
        // a layout whose Window tab has a tip: a button removed after the custom ribbon was
        // searched and the search cleared is gone from the ribbon the dialog saves, and the tip stays.
        [Fact]
        public void TheCustomizedRibbonKeepsAnEditMadeAfterASearchAndATabsTip()
        {
            WithMainWindow((frame, services, ribbon) =>
            {
                var commandUI = (CommandInterface)typeof(MainFrame).GetField("commandUI", Hidden).GetValue(frame);
                var lookupCommands = new Dictionary<Guid, Command>();
                CommandInterface.BuildRibbonLookupTable(services.UIServices.GetAllCommands(), lookupCommands, true);
                XElement layout = CommandTree.GetXML(commandUI.RibbonsLayoutSettings);
                layout.Descendants("TabPage").Single(tab => (string)tab.Attribute("Label") == "Window").SetAttributeValue("Tip", "The windows");
                CommandTree systemTree = CommandTree.BuildSystemTreeFromXml(lookupCommands, CommandTree.GetXML(commandUI.DefaultRibbonsLayoutSettings), false);
                CommandTree tree = CommandTree.BuildFromXml(lookupCommands, layout, false);
                List<Guid> fileItems = tree.TabSet.Single(tab => tab.Label == "File").Single().Select(item => item.CommandID).ToList();
                using (var dialog = new FormCustomizeRibbon(lookupCommands, tree, systemTree, false, frame, false))
                {
                    dialog.Show();
                    T Field<T>(string name) => (T)typeof(FormCustomizeRibbon).GetField(name, Hidden).GetValue(dialog);
                    TextBox search = Field<TextBox>("_searchCommandsRight");
                    search.Text = "w";
                    search.Text = string.Empty;
                    TreeView custom = Field<TreeView>("_rightSideTreeViewCustomRibbon");
                    custom.SelectedNode = custom.Nodes[0].Nodes.Cast<TreeNode>().Single(tab => tab.Text == "File").Nodes[0].Nodes[0];
                    JobServicesTests.ClosingDialogs(Field<ToolStripMenuItem>("_menuItemCustomRemove").PerformClick, DialogResult.Yes);
                    Field<Button>("_buttonSave").PerformClick();
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal(fileItems.Skip(1), dialog.CommandTree.TabSet.Single(tab => tab.Label == "File").Single().Select(item => item.CommandID));
                    Assert.Equal("The windows", dialog.CommandTree.TabSet.Single(tab => tab.Label == "Window").Tip.Text);
                }
            });
        }

        // The mouse resting on the Window tab (its Views button holds Show All) past the ribbon's
        // hover time: the window asked Windows for the foreground window's process, which Mono
        // lacks, and the program ended; the window's thread now raises nothing.
        [Fact]
        public void TheMouseRestingOnATabRaisesNothing()
        {
            WithMainWindow((frame, services, ribbon) =>
            {
                RibbonTabItem window = ribbon.Items.OfType<RibbonTabItem>().Single(tab => tab.Text == "Window");
                var strip = (Control)window.ContainerControl;
                var at = new System.Drawing.Point(window.DisplayRectangle.X + window.DisplayRectangle.Width / 2, window.DisplayRectangle.Y + window.DisplayRectangle.Height / 2);
                Cursor.Position = strip.PointToScreen(at);
                typeof(Control).GetMethod("OnMouseMove", Hidden).Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0) });
                DateTime rested = DateTime.Now.AddMilliseconds((int)ribbon.GetType().GetProperty("AutoShowTimeout").GetValue(ribbon) + 1000);
                while (DateTime.Now < rested)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            });
        }
    }
}
