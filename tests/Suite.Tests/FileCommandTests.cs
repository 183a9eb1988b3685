extern alias concrete;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using Daldaren.UI;
using Daldaren.UI.LocalCommandHandlers;
using DevComponents.DotNetBar;
using LormeNix.Settings;
using Xunit;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Suite.Tests
{
    /// <summary>
    /// The main program's file commands (020's FileCommandHandler), and its window's Show All and
    /// Hide All (WindowVisibilityManager), as its main window starts them: through the app portal's
    /// DoCommand, in the active view's job (issues 127, 133), and a job's trusses in and out of truss
    /// model files, saved, imported, opened and dropped on the window (issues 134, 139).
    /// </summary>
    public class FileCommandTests : JobServicesTests
    {
        internal static readonly Guid SaveJobAs = new Guid("56DBC229-5924-4a26-987D-4F037CB129DF");

        private static readonly Guid SaveJob = new Guid("02E2F29F-F113-49c2-A474-FF2310DD4DF3");

        internal static readonly Guid OpenJob = new Guid("54D3C7EB-BBD3-4b86-8DDF-40C0719F2BAF");

        private static readonly Guid PrintLayout = new Guid("D58A242A-B946-414C-BA27-16399EBE9C9B");

        private static readonly Guid ShowAll = new Guid("8CBAF494-3363-4533-8F04-9352A654D875");

        private static readonly Guid HideAll = new Guid("70B653DD-C1F4-4f8d-A551-D932AF9FFBD2");

        // A new job, in the views the window opens for a job.
        private IViewRouterEx NewJobInWindow(ApplicationFrame frame, string name)
        {
            IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, name), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
            frame.NewJobLoaded(viewRouter);
            return (IViewRouterEx)frame.OpenViewsIntoJob(viewRouter).ViewRouter;
        }

        // A new job in the window holding trusses T01 and G02, as its truss design manager takes a truss
        // file's (made as the viewer makes them: their materials then don't come from the server's
        // catalogue), saved first where asked (File > Save), then as a truss model file (File > Save As);
        // the titles of the dialogs the Save As shows.
        private List<string> SaveNewJobsTrusses(ApplicationFrame frame, string file, bool savedFirst = false)
        {
            IJobPortalEx portal = NewJobInWindow(frame, "Roof.mmdl").JobPortal;
            var trusses = new TrussList();
            ApplicationSettings.IsViewerApplication = true;
            trusses.AddRange(new[] { "T01", "G02" }.Select(TrussReaderWriterTests.NewTruss));
            ApplicationSettings.IsViewerApplication = false;
            ((ITrussDesignManager)portal.Managers.FindManager(typeof(ITrussDesignManager))).LoadTrussesIntoModel(trusses);
            if (savedFirst)
                ClosingDialogs(() => StartFileCommand(frame, SaveJob), DialogResult.Cancel);
            return ClosingDialogs(() => StartFileCommand(frame, SaveJobAs, file), DialogResult.OK);
        }

        private static IEnumerable<string> TrussNames(IJob job)
        {
            return job.Entities.OfType<DescriptiveContainer>().Single().EngineeredTrusses.Select(truss => truss.EntityName).OrderBy(name => name);
        }

        [Fact]
        public void A_job_saved_as_a_truss_model_file_writes_its_trusses()
        {
            WithMainWindow(frame =>
            {
                string file = Path.Combine(folder, "Roof.tmdl");
                Assert.Empty(SaveNewJobsTrusses(frame, file));
                Assert.Equal(new[] { "G02", "T01" }, ModelPersistence.PersistenceAPI.ReadTrusses(file).Select(truss => truss.Name).OrderBy(name => name));
            });
        }

        [Fact]
        public void A_truss_model_file_imported_into_a_job_gives_the_job_its_trusses()
        {
            WithMainWindow(frame =>
            {
                string file = Path.Combine(folder, "Roof.tmdl");
                SaveNewJobsTrusses(frame, file);
                IJobPortalEx portal = NewJobInWindow(frame, "House.mmdl").JobPortal;

                Assert.True(services.InteropServices.FileImporters.FindImporterForFile(file).ImportFile(file, portal, null));
                Assert.Equal(new[] { "G02", "T01" }, TrussNames(portal.Job));
            });
        }

        // Dropped on a job's view: a text file changes nothing, a truss model file gives the job its trusses.
        [Fact]
        public void A_truss_model_file_dropped_on_a_jobs_view_gives_the_job_its_trusses()
        {
            WithMainWindow(frame =>
            {
                string file = Path.Combine(folder, "Roof.tmdl"), notes = Path.Combine(folder, "Notes.txt");
                SaveNewJobsTrusses(frame, file);
                File.WriteAllText(notes, "T03");
                IJob job = NewJobInWindow(frame, "House.mmdl").JobPortal.Job;
                List<IEntity> held = job.Entities.ToList();

                JobViewTests.DropOnWindow(frame, notes);
                Assert.Equal(held, job.Entities);
                JobViewTests.DropOnWindow(frame, file);
                Assert.Equal(new[] { "G02", "T01" }, TrussNames(job));
            });
        }

        // A job saved before its Save As gives the truss model file its own Job entry, of its own style.
        [Fact]
        public void A_truss_model_file_opens_as_a_truss_only_job_of_its_trusses()
        {
            WithMainWindow(frame =>
            {
                string file = Path.Combine(folder, "Roof.tmdl");
                SaveNewJobsTrusses(frame, file, true);
                Assert.Equal(JobApplicationStyle.FramedEngineering, JobUtils.GetJobStyle(file));

                // File > Open of a truss model file, behind the licence check that lists its importer.
                var importer = (IStandaloneFileImporter)services.InteropServices.FileImporters.FindImporterForFile(file);
                Assert.Empty(ClosingDialogs(() => typeof(FileCommandHandler).GetMethod("OpenStandaloneFile", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frame.FileCommandHandler, new object[] { file, importer }), DialogResult.OK));
                IJob opened = frame.ActiveViewRouter.JobPortalEx().Job;
                Assert.Equal(file, opened.FullPath);
                Assert.True(opened.IsOpenedAsTrussOnlyJob);
                Assert.Equal(new[] { "G02", "T01" }, TrussNames(opened));
            });
        }

        // The window's dock windows (its bar manager's dock container bars); none is left hidden.
        private static void AssertEveryDockWindowShown(ApplicationFrame frame)
        {
            List<Bar> windows = frame.CommandUI.BarManager.Bars.Cast<Bar>().Where(bar => bar.LayoutType == eLayoutType.DockContainer).ToList();
            Assert.NotEmpty(windows);
            Assert.All(windows, bar => Assert.True(bar.Visible, bar.Text));
        }

        [Fact]
        public void A_new_job_with_two_pads_saved_as_through_the_file_command_opens_again_with_both()
        {
            WithMainWindow(frame =>
            {
                IViewRouterEx plan = NewJobInWindow(frame, "Barn.mmdl");
                LabelManagerTests.DrawPad(services.UIServices.AppPortal, plan, 0, new FPoint(0, 0), new FPoint(48, 30));
                LabelManagerTests.DrawPad(services.UIServices.AppPortal, plan, -6, new FPoint(60, 0), new FPoint(100, 20));

                string file = Path.Combine(folder, "Barn Pads.job");
                // The model mirror that answers a save asks where to write its file: no file.
                ClosingDialogs(() => StartFileCommand(frame, SaveJobAs, file), DialogResult.Cancel);
                Assert.Equal(file, plan.FullName);
                services.CloseJob(frame.UniqueAppID, file);

                StartFileCommand(frame, OpenJob, file);
                IViewRouter opened = frame.ActiveViewRouter;
                Assert.Equal(file, opened.FullName);
                Assert.Equal(new[] { 0f, -6f }, opened.JobPortalEx().Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true)
                    .Cast<ConcreteEntity>().Select(pad => pad.Properties.Elevation).OrderByDescending(e => e));
            });
        }

        [Fact]
        public void File_print_of_a_job_opens_the_print_session()
        {
            WithMainWindow(frame =>
            {
                NewJobInWindow(frame, "Porch.mmdl");
                // The desktop activates the window the user clicks in (Xvfb has no window manager to).
                var activate = new object[] { Message.Create(frame.Handle, 0x0006, (IntPtr)1, IntPtr.Zero) };
                typeof(Form).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(frame, activate);
                List<string> shown = ClosingDialogs(() => StartFileCommand(frame, PrintLayout, null), DialogResult.Cancel);
                Assert.Equal(new[] { Strings.Text(Strings.ID.PRINTSESSION_TITLE) }, shown);
            });
        }

        [Fact]
        public void Opening_a_file_that_is_no_job_tells_the_user_and_opens_nothing()
        {
            string file = Path.Combine(folder, "Notes.mmdl");
            File.WriteAllText(file, "not a job");
            WithMainWindow(frame =>
            {
                NewJobInWindow(frame, "Shed.mmdl");
                // As the open command, a file dropped on the window and the start's job argument open it.
                IViewRouter opened = null;
                List<string> shown = ClosingDialogs(() => opened = frame.FileCommandHandler.OpenJob(file, JobApplicationStyle.Undefined), DialogResult.OK);
                Assert.Null(opened);
                Assert.Equal(new[] { Strings.Text(Strings.ID.ERR_TITLE) }, shown);
            });
        }

        // An import into a new job (File > Open of an importer's file, home page on): the next step
        // shows the template selector, and the import waits for the user's choice there.
        [Fact]
        public void An_import_into_a_new_job_waits_for_the_template_choice()
        {
            WithMainWindow(frame =>
            {
                NewJobInWindow(frame, "House.mmdl");
                const BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
                FileCommandHandler handler = frame.FileCommandHandler;
                FieldInfo importing = typeof(FileCommandHandler).GetField("importingJob", hidden);
                FieldInfo state = typeof(FileCommandHandler).GetField("inputState", hidden);
                // As the open dialog leaves the handler once the new job for the import is made.
                importing.SetValue(handler, true);
                state.SetValue(handler, Enum.Parse(state.FieldType, "DoTemplateSelector"));

                CommandStep step = handler.GetNextCommandStep();
                Assert.NotNull(step.ModalGridStyle);
                Assert.True((bool)importing.GetValue(handler));
                Assert.Equal("DoTemplateSelectorResults", state.GetValue(handler).ToString());
            });
        }

        // Window > Show All with a job open: the search and view window among them lists its groups.
        [Fact]
        public void ShowAllWithAJobOpenShowsEveryDockWindow()
        {
            WithMainWindow(frame =>
            {
                NewJobInWindow(frame, "Shed.mmdl");
                StartFileCommand(frame, ShowAll);
                AssertEveryDockWindowShown(frame);
                StartFileCommand(frame, HideAll);
            });
        }

        // A job saved as a file with no extension: the recent jobs (the home view's and the
        // backstage's list) list it, and its entry there opens it again.
        [Fact]
        public void A_job_saved_with_no_extension_is_listed_in_the_recent_jobs_and_opens_from_them()
        {
            WithMainWindow(frame =>
            {
                NewJobInWindow(frame, "Shed.mmdl");
                string file = Path.Combine(folder, "Shed");
                ClosingDialogs(() => StartFileCommand(frame, SaveJobAs, file), DialogResult.Cancel);
                services.CloseJob(frame.UniqueAppID, file);

                var listed = frame.FileCommandHandler.GetMRUBackstageItems().Single(item => item.FileLocation == file);
                listed.Events.Single(open => open.ToolTip == file).Handler(new ButtonItem { Tag = listed }, EventArgs.Empty);
                Assert.Equal(file, frame.ActiveViewRouter.FullName);
            });
        }

        // Dock windows shown when the window closes are shown when it starts again (its saved layout).
        [Fact]
        public void DockWindowsShownOnCloseAreShownOnTheNextStart()
        {
            WithMainWindow(frame =>
            {
                NewJobInWindow(frame, "Shed.mmdl");
                StartFileCommand(frame, ShowAll);
            });
            WithMainWindow(frame =>
            {
                AssertEveryDockWindowShown(frame);
                // Hidden again for the windows that follow.
                NewJobInWindow(frame, "Shed.mmdl");
                StartFileCommand(frame, HideAll);
            });
        }

        // A job opened, saved as another file and closed with its views (its plan and the 3D view
        // beside it): the services list it under its new name, then no more.
        [Fact]
        public void AJobSavedAsAnotherFileIsListedOpenUnderItsNewNameUntilItsViewCloses()
        {
            string file = Path.Combine(folder, "Barn.mmdl");
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(file, "UI", JobApplicationStyle.FramedEngineering));
            Assert.True(viewRouter.JobPortal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob("UI", file);
            WithMainWindow(frame =>
            {
                StartFileCommand(frame, OpenJob, file);
                string newFile = Path.Combine(folder, "Barn Loft.mmdl");
                ClosingDialogs(() => StartFileCommand(frame, SaveJobAs, newFile), DialogResult.Cancel);
                Assert.Equal(new[] { newFile }, services.GetOpenedJobPaths(frame.UniqueAppID));
                foreach (BaseView view in frame.ChildViews.Where(view => view.ViewRouter?.FullName == newFile).ToList())
                    view.Close();
                Assert.Empty(services.GetOpenedJobPaths(frame.UniqueAppID));
            });
        }
    }
}
