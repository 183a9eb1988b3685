extern alias concrete;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.UI;
using Daldaren.UI;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Window > Visibility switches of the main window (020's WindowVisibilityManager and switch
    /// panel) on a job's plan view: the switches of its pads' lines, which its job keeps as schemes.
    /// </summary>
    public class VisibilitySwitchSchemeTests : JobServicesTests
    {
        private static readonly Guid SaveAsScheme = new Guid("E1C3B00F-A0CC-4E0B-83AE-969DB8B76D77");

        // Save as scheme: its dialog is given the name (none: cancelled; "" keeps the name it offers);
        // the names it listed, then its title and the name it offered.
        private List<string> SaveSchemeAs(ApplicationFrame frame, string name)
        {
            var listed = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (FilterEditDialog dialog in Application.OpenForms.OfType<FilterEditDialog>().Where(form => form.Modal).ToList())
                    {
                        listed.AddRange(dialog.FilterListItems.Select(item => item.DisplayText));
                        Control offered = dialog.Controls.Find("textBoxFilterName", true).Single();
                        if (name == "")
                            listed.AddRange(new[] { dialog.Controls.Find("labelFilters", true).Single().Text, offered.Text });
                        else
                            offered.Text = name;
                        dialog.DialogResult = name == null ? DialogResult.Cancel : DialogResult.OK;
                    }
                };
                timer.Start();
                StartFileCommand(frame, SaveAsScheme);
            }
            return listed;
        }

        // The window's switch tree node of the name, under the category's.
        private static TriStateSwitchTreeNode Listed(ApplicationFrame frame, string name)
        {
            var lines = (TriStateSwitchTreeNode)frame.SwitchTree.TopLevelMaskNodes[SwitchCategory.Lines];
            return lines.Nodes.Cast<TriStateSwitchTreeNode>().Single(node => node.Text == name);
        }

        // The first outline the plan view draws of the pad.
        private static PolyLine Outline(DrawingView plan, ConcreteEntity pad)
        {
            return plan.DrawingBuffer.OfType<GroupPrimitive>().Single(group => group.ID == pad.ID).Primitives.OfType<PolyLine>().First();
        }

        // The pad's label: its text, in the label's group in the pad's.
        private static Primitive Label(DrawingView plan, ConcreteEntity pad)
        {
            return plan.DrawingBuffer.OfType<GroupPrimitive>().Single(group => group.ID == pad.ID).Primitives.OfType<GroupPrimitive>().Single(group => group.ID == pad.Label.ID).Primitives.First();
        }

        // A left click at the node's part (its box, its plus) in the window's switch tree: the tree's own
        // mouse-down and mouse-up there.
        private static void Click(TreeView tree, TreeNode node, TreeViewHitTestLocations part)
        {
            int y = node.Bounds.Y + node.Bounds.Height / 2;
            var click = new MouseEventArgs(MouseButtons.Left, 1, Enumerable.Range(0, node.Bounds.X).First(x => tree.HitTest(x, y).Location == part), y, 0);
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { click });
        }

        // A new job's plan view in the window, with a pad drawn through the concrete input, once the window has idled.
        private DrawingView PlanWithPad(ApplicationFrame frame, out ConcreteEntity pad)
        {
            IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, "Piers.mmdl"), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
            frame.NewJobLoaded(viewRouter);
            var plan = (DrawingView)frame.OpenViewsIntoJob(viewRouter);
            pad = LabelManagerTests.DrawPad(services.UIServices.AppPortal, (IViewRouterEx)plan.ViewRouter, 0, new FPoint(0, 0), new FPoint(48, 30));
            // The window idles: the plan view draws the pad and takes its switches, the concrete lines.
            Idle(frame);
            return plan;
        }

        private static void Idle(ApplicationFrame frame)
        {
            typeof(MainFrame).GetMethod("ApplicationIdle", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(frame, null);
        }

        [Fact]
        public void The_pads_label_switched_off_hides_the_labels_only_and_its_concrete_lines_switched_off_hide_both()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = PlanWithPad(frame, out ConcreteEntity pad);
                PolyLine outline = Outline(plan, pad);
                Primitive label = Label(plan, pad);
                // "Concrete" (the label's line) off hides the label alone; "Concrete lines" off hides both.
                frame.SwitchTree.ToggleNode(Listed(frame, "Concrete"), TreeViewAction.ByMouse);
                Assert.Equal(MultiStateTreeNode.CheckStatus.Checked, Listed(frame, "Concrete lines").Status);
                Assert.True(plan.ViewVisibilityChecker.IsVisible(outline));
                Assert.False(plan.ViewVisibilityChecker.IsVisible(label));
                frame.SwitchTree.ToggleNode(Listed(frame, "Concrete"), TreeViewAction.ByMouse);
                frame.SwitchTree.ToggleNode(Listed(frame, "Concrete lines"), TreeViewAction.ByMouse);
                Assert.Equal(MultiStateTreeNode.CheckStatus.Checked, Listed(frame, "Concrete").Status);
                Assert.False(plan.ViewVisibilityChecker.IsVisible(outline));
                Assert.False(plan.ViewVisibilityChecker.IsVisible(label));
            });
        }

        // The pad's lines switched off by their boxes clear Lines; a click on Lines' box
        // checks them with it, in the tree and in the view's switch data, so a click on Concrete's box
        // (the label's line) then hides the labels alone (before, the lines under Lines stayed off,
        // and Concrete lines, off, took the label with it).
        [Fact]
        public void A_click_on_Lines_box_sets_the_lines_under_it_and_a_click_on_Concrete_then_hides_the_labels_alone()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = PlanWithPad(frame, out ConcreteEntity pad);
                var lines = (TreeNode)frame.SwitchTree.TopLevelMaskNodes[SwitchCategory.Lines];
                Click(frame.SwitchTree, lines, TreeViewHitTestLocations.PlusMinus);
                foreach (TreeNode node in new[] { Listed(frame, "Concrete lines"), Listed(frame, "Concrete"), lines, Listed(frame, "Concrete") })
                    Click(frame.SwitchTree, node, TreeViewHitTestLocations.StateImage);
                Assert.True(plan.ViewVisibilityChecker.IsVisible(Outline(plan, pad)));
                Assert.False(plan.ViewVisibilityChecker.IsVisible(Label(plan, pad)));
                Assert.Equal(MultiStateTreeNode.CheckStatus.Checked, ((TreeNode)plan.VisibilitySwitchData.MaskedNodes[SwitchCategory.Lines]).Nodes.Cast<MultiStateTreeNode>().Single(node => node.Text == "Concrete lines").Status);
            });
        }

        // The window activated, a new job's pad drawn through the concrete input with the
        // plan's own presses, the window idling: the switch tree lists the pad's lines (the 3D view
        // beside the plan, updating at the same idle, took them out of the plan's tree).
        [Fact]
        public void A_pad_pressed_in_a_new_jobs_plan_lists_its_lines_in_the_switch_tree()
        {
            WithMainWindow(frame =>
            {
                typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frame, new object[] { EventArgs.Empty });
                IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, "Corn Crib.mmdl"), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
                frame.NewJobLoaded(viewRouter);
                var plan = (DrawingView)frame.OpenViewsIntoJob(viewRouter);
                JobViewTests.Idle(frame);
                LabelManagerTests.StartRectangleInput(services.UIServices.AppPortal, plan.ViewRouter, 0, () => StartFileCommand(frame, LabelManagerTests.InputConcrete));
                foreach (Point pixel in new[] { new Point(plan.ClientSize.Width / 4, plan.ClientSize.Height / 4), new Point(plan.ClientSize.Width * 3 / 4, plan.ClientSize.Height * 2 / 3) })
                    JobViewTests.Click(plan, pixel);
                JobViewTests.Idle(frame);
                TreeNode lines = Assert.Single(frame.SwitchTree.Nodes.Cast<TreeNode>());
                Assert.Equal(new[] { "Lines", "Concrete lines", "Concrete" }, new[] { lines }.Concat(lines.Nodes.Cast<TreeNode>()).Select(node => node.Text));
            });
        }

        // The pad's lines switched off by their boxes, then a scheme saved with them on picked: Lines,
        // the box over them, is checked with them (before, it was left partly checked).
        [Fact]
        public void A_scheme_that_shows_the_pads_lines_picked_checks_Lines_with_them()
        {
            WithMainWindow(frame =>
            {
                PlanWithPad(frame, out _);
                Assert.Empty(SaveSchemeAs(frame, "Lines shown"));
                foreach (string name in new[] { "Concrete lines", "Concrete" })
                    frame.SwitchTree.ToggleNode(Listed(frame, name), TreeViewAction.ByMouse);
                var lines = (TriStateSwitchTreeNode)frame.SwitchTree.TopLevelMaskNodes[SwitchCategory.Lines];
                Assert.Equal(MultiStateTreeNode.CheckStatus.Unchecked, lines.Status);

                frame.VisibilitySwitches.SchemeComboBox.SelectedItem = "Lines shown";
                lines = (TriStateSwitchTreeNode)frame.SwitchTree.TopLevelMaskNodes[SwitchCategory.Lines];
                Assert.Equal(MultiStateTreeNode.CheckStatus.Checked, Listed(frame, "Concrete lines").Status);
                Assert.Equal(MultiStateTreeNode.CheckStatus.Checked, lines.Status);
            });
        }

        [Fact]
        public void Save_as_scheme_on_a_plan_view_offers_the_view_types_name_and_saves_the_scheme_under_it()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = PlanWithPad(frame, out _);
                Assert.Equal(new[] { "Switches - PlanView", "PlanView" }, SaveSchemeAs(frame, ""));
                Assert.Equal(new[] { "PlanView" }, plan.ViewRouter.GetVisibilitySwitchSchemeNames(plan.ViewType));
                Assert.Equal("PlanView", frame.VisibilitySwitches.SchemeComboBox.SelectedItem);
            });
        }

        [Fact]
        public void A_pads_outline_switched_off_and_saved_as_a_scheme_is_hidden_again_when_the_scheme_is_picked_and_the_reopened_job_lists_and_applies_the_scheme()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = PlanWithPad(frame, out ConcreteEntity pad);
                PolyLine outline = Outline(plan, pad);
                // A click on the box of the concrete lines in the switch tree switches them off, then on.
                frame.SwitchTree.ToggleNode(Listed(frame, "Concrete lines"), TreeViewAction.ByMouse);
                Assert.False(plan.ViewVisibilityChecker.IsVisible(outline));
                Assert.Empty(SaveSchemeAs(frame, "Pads hidden"));
                frame.SwitchTree.ToggleNode(Listed(frame, "Concrete lines"), TreeViewAction.ByMouse);
                Assert.True(plan.ViewVisibilityChecker.IsVisible(outline));

                frame.VisibilitySwitches.SchemeComboBox.SelectedItem = "Pads hidden";
                Assert.Equal(MultiStateTreeNode.CheckStatus.Unchecked, Listed(frame, "Concrete lines").Status);
                Assert.False(plan.ViewVisibilityChecker.IsVisible(outline));

                string file = Path.Combine(folder, "Piers.job");
                // The model mirror that answers a save asks where to write its file: no file.
                ClosingDialogs(() => StartFileCommand(frame, FileCommandTests.SaveJobAs, file), DialogResult.Cancel);
                // The job closes as its view is closed.
                ClosingDialogs(plan.Close, DialogResult.No);
                StartFileCommand(frame, FileCommandTests.OpenJob, file);
                Assert.Equal(file, frame.ActiveViewRouter.FullName);
                Assert.Equal(new[] { "Pads hidden" }, SaveSchemeAs(frame, null));
                // The reopened plan view, once the window idles, lists the job's scheme in the drop-down; picking it applies it.
                Idle(frame);
                var reopened = (DrawingView)frame.ActiveView;
                Assert.True(frame.VisibilitySwitches.SchemeComboBox.Enabled);
                frame.VisibilitySwitches.SchemeComboBox.SelectedItem = "Pads hidden";
                Assert.Equal("Pads hidden", frame.VisibilitySwitches.SchemeComboBox.SelectedItem);
                Assert.Equal(MultiStateTreeNode.CheckStatus.Unchecked, Listed(frame, "Concrete lines").Status);
                Assert.False(reopened.ViewVisibilityChecker.IsVisible(Outline(reopened, pad)));
            });
        }
    }
}
