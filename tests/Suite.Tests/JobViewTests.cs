extern alias concrete;

using System;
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
using Daldaren.UI;
using DevComponents.DotNetBar;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// A job's views in the main window as the start makes it (issue 134): the ribbon, the hover
    /// info and the zoom to the selection of a new job's plan view, and a job file dropped on the window.
    /// </summary>
    public class JobViewTests : JobServicesTests
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        private static readonly Guid ZoomToSelection = new Guid("FA8728DD-084D-4D89-91BD-D902BDECC411");

        private static readonly Guid CreatePlanView = new Guid("5A0CFFA2-CF3C-4FE5-AA47-B3B0835BFB01");

        // A new job, in the views the window opens for a job, with a 48 x 30 pad drawn in its plan.
        private ConcreteEntity NewJobWithAPad(ApplicationFrame frame, string name)
        {
            IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, name), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
            frame.NewJobLoaded(viewRouter);
            var plan = (IViewRouterEx)frame.OpenViewsIntoJob(viewRouter).ViewRouter;
            return LabelManagerTests.DrawPad(services.UIServices.AppPortal, plan, 0, new FPoint(0, 0), new FPoint(48, 30));
        }

        // The window idles once started (its first idle builds the ribbon), then a new job opens.
        [Fact]
        public void WithANewJobsPlanViewActiveTheRibbonShowsItsTabs()
        {
            WithMainWindow(frame =>
            {
                Application.RaiseIdle(EventArgs.Empty);
                NewJobWithAPad(frame, "Porch.mmdl");
                Application.RaiseIdle(EventArgs.Empty);
                var ribbon = (RibbonControl)typeof(CommandInterface).GetField("ribbonControlMain", Hidden).GetValue(frame.CommandUI);
                Assert.Contains(ribbon.Items.OfType<RibbonTabItem>(), tab => tab.Text == "Window" && tab.Visible);
            });
        }

        // An elevation of the job opened as a command's view change opens one (the main window's plan
        // is a PlanView, which asks for no hover info).
        private DrawingView OpenElevation(ApplicationFrame frame)
        {
            IViewRouter elevation = frame.ActiveViewRouter.JobPortal().NewViewRouter();
            Assert.True(frame.ProcessViewChange(new ViewUpdate(elevation, ViewUpdate.ActionType.InsertNewView, ViewType.Elevation, -1)));
            Assert.Equal(ViewType.Elevation, frame.ActiveView.ViewType);
            return (DrawingView)frame.ActiveView;
        }

        // The mouse rests on the pad's right side, then off the pad: the status bar tells the pad's
        // name, then nothing.
        [Fact]
        public void HoveringOverAPadInAnElevationShowsItsNameInTheStatusBar()
        {
            WithMainWindow(frame =>
            {
                ConcreteEntity pad = NewJobWithAPad(frame, "Shed.mmdl");
                DrawingView elevation = OpenElevation(frame);
                elevation.Refresh();
                MethodInfo hover = typeof(DrawingView).GetMethod("OnMouseHover", Hidden);
                var entityInfo = (BaseItem)frame.CommandUI.StatusBar.GetType().GetField("entityInfoArea", Hidden).GetValue(frame.CommandUI.StatusBar);
                foreach (PointF point in new[] { new PointF(48, 15), new PointF(100, 60) })
                {
                    Cursor.Position = elevation.PointToScreen(elevation.WPtoDP(point));
                    hover.Invoke(elevation, new object[] { EventArgs.Empty });
                    Assert.Equal(point.X == 48, entityInfo.Text.Contains(pad.EntityName));
                }
            });
        }

        // The pad selected as the selection manager selects it: Zoom to Selection is enabled, and the job
        // tree's double click on it (the command by its number) centres the elevation on the pad.
        [Fact]
        public void ZoomToSelectionOfASelectedPadCentresTheElevationOnIt()
        {
            WithMainWindow(frame =>
            {
                ConcreteEntity pad = NewJobWithAPad(frame, "Barn.mmdl");
                DrawingView elevation = OpenElevation(frame);
                elevation.ViewRouter.JobPortalEx().Job.SelectedItems.Add(new HitTestDetail(ViewType.Elevation, new FPoint(48, 15), new[] { Mask.All }) { ClosestEntitySegment = new EntitySegment(pad, Types.LocalMask(0)) });

                var args = new UICommandArgs(ViewType.None);
                services.UIServices.AppPortal.UICommands(args, elevation.ViewRouter);
                Assert.True(args.AllCommands.Cast<Command>().Single(command => command.UniqueID == ZoomToSelection).Enabled);
                frame.DoCommand((int)LocalCommands.ZoomToSelection);
                Assert.Equal(new[] { 24f, 15f }, new[] { elevation.Bookmark.LookatX, elevation.Bookmark.LookatY });
            });
        }

        // Arrange > Create Plan View from the job's plan view, then again: each ends at once (a command
        // still asking for steps at its 100th, which hung the window, is aborted) and shows one more plan
        // view of the job in a floating window of its own (the second's, which the third takes over).
        [Fact]
        public void CreatePlanViewOpensAnotherPlanViewOfTheJobInAWindowOfItsOwnAndEnds()
        {
            WithMainWindow(frame =>
            {
                NewJobWithAPad(frame, "Deck.mmdl");
                IAppPortal portal = services.UIServices.AppPortal;
                int steps = 0;
                portal.CommandStepComplete += (sender, step) => { if (++steps == 100) portal.AbortCommand(null); };
                foreach (int planViews in new[] { 2, 3 })
                {
                    StartFileCommand(frame, CreatePlanView);
                    Assert.False(portal.HasCurrentCommand);
                    Assert.True(steps < 100);
                    BaseView[] plans = frame.ChildViews.Where(view => view.ViewType == ViewType.PlanView).ToArray();
                    Assert.Equal(planViews, plans.Length);
                    Assert.Equal(plans[0].ViewRouter.FullName, plans.Last().ViewRouter.FullName);
                    Form window = Daldaren.Utilities.WindowSaver.TopMostForm(plans.Last());
                    Assert.DoesNotContain(window, new Form[] { frame, plans.Last() });
                    Assert.True(window.Visible && plans.Last().Visible);
                }
            });
        }

        // A saved job's file dropped on the window with no job open opens it.
        [Fact]
        public void AJobFileDroppedOnTheWindowOpensTheJob()
        {
            string file = Path.Combine(folder, "Garage.mmdl");
            IJobPortalEx portal = ((IViewRouterEx)services.NewJob(new NewJobOptions(file, "UI", JobApplicationStyle.FramedEngineering))).JobPortal;
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob("UI", file);
            WithMainWindow(frame =>
            {
                typeof(MainFrame).GetMethod("HandleFileDragDrop", Hidden).Invoke(frame, new object[] { file, Point.Empty });
                Assert.Equal(file, frame.ActiveViewRouter?.FullName);
            });
        }
    }
}
