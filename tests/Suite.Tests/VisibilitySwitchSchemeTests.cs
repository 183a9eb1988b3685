using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.UI;
using Daldaren.UI;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Window > Visibility switches of the main window (020's WindowVisibilityManager and switch
    /// panel) on a job's plan view: the switches its job keeps as schemes (issue 134, item 4).
    /// </summary>
    public class VisibilitySwitchSchemeTests : JobServicesTests
    {
        private static readonly Guid SaveAsScheme = new Guid("E1C3B00F-A0CC-4E0B-83AE-969DB8B76D77");

        // Save as scheme: its dialog is given the name (none: cancelled); the names it listed.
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
                        dialog.Controls.Find("textBoxFilterName", true).Single().Text = name;
                        dialog.DialogResult = name == null ? DialogResult.Cancel : DialogResult.OK;
                    }
                };
                timer.Start();
                StartFileCommand(frame, SaveAsScheme);
            }
            return listed;
        }

        [Fact]
        public void A_category_switched_off_and_saved_as_a_scheme_is_off_again_when_the_scheme_is_picked_and_the_reopened_job_lists_the_scheme()
        {
            // The plan view's switches as the settings would give them (no part loads any): one category.
            var piers = new RuntimeDrawingData { InvariantName = "Piers", Name = "Piers", Category = SwitchCategory.Lines, Mask = new Mask(1L << 5) };
            RuntimeDrawingDataManager.SwitchRuntimeDrawingData.Set(ViewType.PlanView, new[] { piers });
            try
            {
                WithMainWindow(frame =>
                {
                    IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, "Piers.mmdl"), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
                    frame.NewJobLoaded(viewRouter);
                    var plan = (DrawingView)frame.OpenViewsIntoJob(viewRouter);
                    // The window idles: the plan view takes its switches.
                    MethodInfo idle = typeof(MainFrame).GetMethod("ApplicationIdle", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    idle.Invoke(frame, null);
                    // The category switched off and on as a click on its box in the switch tree sets the
                    // view's switch (the tree lists a category once the view draws something of it).
                    var category = (TriStateSwitchTreeNode)plan.VisibilitySwitchData.MaskedNodes[SwitchCategory.Lines];
                    category.Status = MultiStateTreeNode.CheckStatus.Unchecked;
                    Assert.Empty(SaveSchemeAs(frame, "Piers only"));
                    category.Status = MultiStateTreeNode.CheckStatus.Checked;
                    // A check in the tree sets the scheme drop-down to Miscellaneous.
                    frame.VisibilitySwitches.SetDropdownToCustom();

                    frame.VisibilitySwitches.SchemeComboBox.SelectedItem = "Piers only";
                    Assert.Equal(MultiStateTreeNode.CheckStatus.Unchecked, category.Status);
                    Assert.True((plan.ViewVisibilityChecker.OverallMask & piers.Mask).IsZero);

                    string file = Path.Combine(folder, "Piers.job");
                    // The model mirror that answers a save asks where to write its file: no file.
                    ClosingDialogs(() => StartFileCommand(frame, FileCommandTests.SaveJobAs, file), DialogResult.Cancel);
                    // The job closes as its view is closed.
                    ClosingDialogs(plan.Close, DialogResult.No);
                    StartFileCommand(frame, FileCommandTests.OpenJob, file);
                    Assert.Equal(file, frame.ActiveViewRouter.FullName);
                    Assert.Equal(new[] { "Piers only" }, SaveSchemeAs(frame, null));
                    // The reopened plan view, once the window idles, lists the job's scheme in the drop-down; picking it applies it.
                    idle.Invoke(frame, null);
                    var reopened = (DrawingView)frame.ActiveView;
                    Assert.True(frame.VisibilitySwitches.SchemeComboBox.Enabled);
                    frame.VisibilitySwitches.SchemeComboBox.SelectedItem = "Piers only";
                    Assert.Equal("Piers only", frame.VisibilitySwitches.SchemeComboBox.SelectedItem);
                    Assert.Equal(MultiStateTreeNode.CheckStatus.Unchecked, ((TriStateSwitchTreeNode)reopened.VisibilitySwitchData.MaskedNodes[SwitchCategory.Lines]).Status);
                    Assert.True((reopened.ViewVisibilityChecker.OverallMask & piers.Mask).IsZero);
                });
            }
            finally
            {
                RuntimeDrawingDataManager.SwitchRuntimeDrawingData.Set(ViewType.PlanView, new RuntimeDrawingData[0]);
            }
        }
    }
}
