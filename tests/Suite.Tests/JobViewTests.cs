extern alias concrete;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Entity;
using ManagerTrace3D = Daldaren.EntityManager.ManagerTrace3D;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.MxfUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.UI;
using DevComponents.DotNetBar;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// A job's views in the main window as the start makes it: the ribbon, the hover
    /// info, a click's selection and the zoom to the selection of a new job's plan view, and a job
    /// file dropped on the window.
    /// </summary>
    public class JobViewTests : JobServicesTests
    {
        private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        private static readonly Guid ZoomToSelection = new Guid("FA8728DD-084D-4D89-91BD-D902BDECC411");

        private static readonly Guid CreatePlanView = new Guid("5A0CFFA2-CF3C-4FE5-AA47-B3B0835BFB01");

        // A new job, in the views the window opens for a job: its plan view.
        private DrawingView NewJobsPlan(ApplicationFrame frame, string name)
        {
            IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, name), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
            frame.NewJobLoaded(viewRouter);
            return (DrawingView)frame.OpenViewsIntoJob(viewRouter);
        }

        // A new job, in the views the window opens for a job, with a 48 x 30 pad drawn in its plan.
        private ConcreteEntity NewJobWithAPad(ApplicationFrame frame, string name)
        {
            var plan = (IViewRouterEx)NewJobsPlan(frame, name).ViewRouter;
            return LabelManagerTests.DrawPad(services.UIServices.AppPortal, plan, 0, new FPoint(0, 0), new FPoint(48, 30));
        }

        // The window idles, and paints what the idle changed.
        internal static void Idle(ApplicationFrame frame)
        {
            typeof(MainFrame).GetMethod("ApplicationIdle", Hidden, null, Type.EmptyTypes, null).Invoke(frame, null);
            Application.DoEvents();
        }

        // A left click at the view's pixel: its own mouse-down and mouse-up events.
        internal static void Click(DrawingView view, Point pixel)
        {
            var click = new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0);
            typeof(DrawingView).GetMethod("OnMouseDown", Hidden).Invoke(view, new object[] { click });
            typeof(DrawingView).GetMethod("OnMouseUp", Hidden).Invoke(view, new object[] { click });
        }

        // The window idles over a new job's plan view, which holds nothing: the view paints
        // its origin point, a marker OriginPointSize about the origin, and takes the window's presses
        // and keys: a click reaches the concrete input started in it, and Escape pressed in it ends it.
        [Fact]
        public void ANewJobsEmptyPlanViewPaintsItsOriginPointAndTakesClicksAndKeys()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = NewJobsPlan(frame, "Lot.mmdl");
                Idle(frame);
                Assert.True(plan.Initialized);
                float size = DefaultConstants.Infrastructure.OriginPointSize;
                Assert.Equal(new RectangleF(-size, -size, 2 * size, 2 * size), plan.DrawingBuffer.WorldBounds);
                IAppPortal portal = services.UIServices.AppPortal;
                int steps = 0;
                portal.CommandStepComplete += (router, step) => steps++;
                StartFileCommand(frame, LabelManagerTests.InputConcrete);
                int started = steps;
                Click(plan, new Point(plan.ClientSize.Width / 2, plan.ClientSize.Height / 3));
                Assert.Equal(started + 1, steps);
                Message escape = Message.Create(plan.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                plan.PreProcessMessage(ref escape);
                Assert.False(portal.HasCurrentCommand);
            });
        }

        // The concrete input in a new job's plan view, set to the rectangle input, takes two clicks
        // in the view: the pad's corners are the world points that the view's transforms
        // draw at the pixels clicked (Mono's graphics map no point themselves).
        [Fact]
        public void ClicksInThePlanViewLandWhereTheViewDrawsThem()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = NewJobsPlan(frame, "Court.mmdl");
                Idle(frame);
                LabelManagerTests.StartRectangleInput(services.UIServices.AppPortal, plan.ViewRouter, 0, () => StartFileCommand(frame, LabelManagerTests.InputConcrete));
                var clicked = new[] { new Point(plan.ClientSize.Width / 4, plan.ClientSize.Height / 4), new Point(plan.ClientSize.Width * 3 / 4, plan.ClientSize.Height * 2 / 3) };
                foreach (Point pixel in clicked)
                    Click(plan, pixel);
                ConcreteEntity pad = plan.ViewRouter.JobPortalEx().Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<ConcreteEntity>().Single();
                PointF[] corners = pad.PlanPolygon.Points.Select(point => new PointF(point.X, point.Y)).ToArray();
                using (Graphics grfx = plan.CreateGraphics())
                {
                    plan.Screen_SetupAllTransforms(grfx);
                    using (Matrix worldToDevice = grfx.Transform)
                        worldToDevice.TransformPoints(corners);
                }
                foreach (var (pixel, corner) in new[] { (clicked[0], corners[0]), (clicked[1], corners[2]) })
                {
                    Assert.InRange(corner.X, pixel.X - 1, pixel.X + 1);
                    Assert.InRange(corner.Y, pixel.Y - 1, pixel.Y + 1);
                }
            });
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

        // Three pads drawn in a new job's plan, the window idling (and painting) between the presses,
        // each of which first asks for the active view's update, as a press in the view does: its plan
        // view draws each pad's outline where it was drawn, and shows it within the view.
        [Fact]
        public void PadsDrawnInANewJobShowInItsPlanView()
        {
            WithMainWindow(frame =>
            {
                MethodInfo idle = typeof(MainFrame).GetMethod("ApplicationIdle", Hidden, null, Type.EmptyTypes, null);
                var pads = new List<ConcreteEntity> { NewJobWithAPad(frame, "Yard.mmdl") };
                foreach (float x in new[] { 60f, 120f })
                {
                    idle.Invoke(frame, null);
                    Application.DoEvents();
                    frame.ResetIdle();
                    pads.Add(LabelManagerTests.DrawPad(services.UIServices.AppPortal, (IViewRouterEx)frame.ActiveViewRouter, 0, new FPoint(x, 0), new FPoint(x + 24, 12)));
                }
                idle.Invoke(frame, null);
                Application.DoEvents();
                var plan = (DrawingView)frame.ActiveView;
                Assert.Equal(ViewType.PlanView, plan.ViewType);
                foreach (ConcreteEntity pad in pads)
                {
                    var group = plan.DrawingBuffer.OfType<GroupPrimitive>().Single(drawn => drawn.ID == pad.ID);
                    PolyLine outline = group.Primitives.OfType<PolyLine>().First();
                    Assert.Equal(pad.PlanPolygon.Points.Select(point => new PointF(point.X, point.Y)), outline.Points.Take(4));
                    Assert.True(plan.ViewVisibilityChecker.IsVisible(outline));
                    Assert.All(outline.Points, corner => Assert.True(plan.ClientRectangle.Contains(plan.WPtoDP(corner))));
                }
            });
        }

        // The plan zoomed in, a right press in it through the view's own mouse events:
        // the view's menu opens once, listing its View menu's zoom commands that can be used now, and
        // its Best Fit fits the plan to the pad again.
        [Fact]
        public void ARightPressInThePlanOpensItsMenuWhoseBestFitFitsThePlan()
        {
            WithMainWindow(frame =>
            {
                NewJobWithAPad(frame, "Barn.mmdl");
                var plan = (DrawingView)frame.ActiveView;
                Idle(frame);
                Point fitted = plan.WPtoDP(new PointF(48, 30));
                plan.ZoomIn(false);
                Assert.NotEqual(fitted, plan.WPtoDP(new PointF(48, 30)));
                var menus = new List<ButtonItem>();
                frame.CommandUI.BarManager.PopupOpen += (sender, e) => menus.Add((ButtonItem)sender);
                var press = new MouseEventArgs(MouseButtons.Right, 1, plan.ClientSize.Width / 2, plan.ClientSize.Height / 2, 0);
                foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(DrawingView).GetMethod(handler, Hidden).Invoke(plan, new object[] { press });
                ButtonItem menu = Assert.Single(menus);
                Assert.True(menu.Expanded);
                BaseItem bestFit = menu.SubItems.Cast<BaseItem>().Single(item => item.Text == "Zoom Best Fit");
                Assert.Contains(menu.SubItems.Cast<BaseItem>(), item => item.Text == "Zoom Window");
                // Nothing to go forward to: Zoom Next is not listed.
                Assert.DoesNotContain(menu.SubItems.Cast<BaseItem>(), item => item.Text == "Zoom Next");
                bestFit.RaiseClick();
                menu.ClosePopup();
                Assert.Equal(fitted, plan.WPtoDP(new PointF(48, 30)));
            });
        }

        // A new job's pads (0,0)-(20,10) and (30,0)-(50,10), then the window idles 2 s.
        // Its plan's pan/zoom picture draws the pads' 6 ft labels at 160 pixels a foot, a font Mono's
        // graphics had asked too large of FreeType, after which every paint failed. The plan draws
        // both labels, and the window's thread raises nothing.
        [Fact]
        public void TwoPadsDrawnInANewJobAreLabelledAndTheWindowGoesOnPainting()
        {
            WithMainWindow(frame =>
            {
                DrawingView plan = NewJobsPlan(frame, "Tree Barn.mmdl");
                foreach (float x in new[] { 0f, 30f })
                    LabelManagerTests.DrawPad(services.UIServices.AppPortal, (IViewRouterEx)plan.ViewRouter, 0, new FPoint(x, 0), new FPoint(x + 20, 10));
                for (var idle = System.Diagnostics.Stopwatch.StartNew(); idle.ElapsedMilliseconds < 2000; )
                    Idle(frame);
                var labels = PrimitiveBuffer.FlattenPrimitives(plan.DrawingBuffer, false).OfType<TextString>();
                Assert.Equal(new[] { "Conc1", "Conc2" }, labels.Select(label => label.Text));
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

        // With no command running, the user clicks one pad's edge in the plan, then the other's, then
        // empty ground: the pad clicked alone is selected, then none is.
        [Fact]
        public void AClickInThePlanSelectsThePadItIsOnAlone()
        {
            WithMainWindow(frame =>
            {
                ConcreteEntity first = NewJobWithAPad(frame, "Yard.mmdl");
                var plan = (DrawingView)frame.ActiveView;
                ConcreteEntity second = LabelManagerTests.DrawPad(services.UIServices.AppPortal, (IViewRouterEx)plan.ViewRouter, 0, new FPoint(100, 0), new FPoint(148, 30));
                // The window idles and the plan paints the pads: it takes clicks in a view that has painted.
                typeof(MainFrame).GetMethod("ApplicationIdle", Hidden, null, Type.EmptyTypes, null).Invoke(frame, null);
                Application.DoEvents();
                MethodInfo press = typeof(DrawingView).GetMethod("OnMouseDown", Hidden);
                foreach (var (point, pad) in new[] { (new PointF(48, 15), first), (new PointF(148, 15), second), (new PointF(74, 90), null) })
                {
                    Point device = plan.WPtoDP(point);
                    press.Invoke(plan, new object[] { new MouseEventArgs(MouseButtons.Left, 1, device.X, device.Y, 0) });
                    Assert.Equal(pad == null ? new ISelectable[0] : new ISelectable[] { pad }, plan.ViewRouter.JobPortalEx().Job.SelectedItems.Select(detail => detail.Entity));
                }
            });
        }

        // A press on the node through the job tree's own mouse events, as a click on it gives them.
        private static void Click(JobTreeView tree, TreeNode node)
        {
            var press = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 4, node.Bounds.Y + node.Bounds.Height / 2, 0);
            typeof(JobTreeView.JobTree).GetMethod("OnMouseDown", Hidden).Invoke(tree.jobTree, new object[] { press });
        }

        // Where the plan draws in the selection color in its own image of the drawing (as it saves
        // its image): each such pixel's x over the image's width.
        private static List<float> SelectionColored(DrawingView plan)
        {
            using (var stream = new MemoryStream())
            {
                Assert.True(plan.SaveImageToStream(stream, System.Drawing.Imaging.ImageFormat.Png, ImageSize.Normal));
                using (var image = new Bitmap(stream))
                {
                    var columns = new List<float>();
                    for (int x = 0; x < image.Width; x++)
                        for (int y = 0; y < image.Height; y++)
                            if (image.GetPixel(x, y).ToArgb() == SystemColors.Highlight.ToArgb())
                                columns.Add((float)x / image.Width);
                    return columns;
                }
            }
        }

        // A job of two pads, the window idling: the job tree lists the job's level and,
        // under it, the pads by their names; with no command running, a click on a pad's node
        // selects that pad alone, the tree highlights its node alone and the plan draws it (its
        // half of the plan) in the selection color; Zoom to Selection is enabled. A press on empty
        // ground in the plan then clears the selection, and the tree's highlight with it.
        [Fact]
        public void TheJobTreeListsTheLevelsPadsAndAClickOnAPadsNodeSelectsItAlone()
        {
            WithMainWindow(frame =>
            {
                ConcreteEntity first = NewJobWithAPad(frame, "Barn Pads.mmdl");
                var planView = (DrawingView)frame.ActiveView;
                var plan = (IViewRouterEx)planView.ViewRouter;
                ConcreteEntity second = LabelManagerTests.DrawPad(services.UIServices.AppPortal, plan, 0, new FPoint(100, 10), new FPoint(136, 46));
                Idle(frame);
                Assert.Empty(SelectionColored(planView));
                TreeNode level = Assert.Single(frame.JobTree.jobTree.Nodes.Cast<TreeNode>());
                Assert.Equal(plan.JobPortal.Job.CurrentLevel.Name, level.Text);
                Assert.Equal(new[] { "Conc1", "Conc2" }, level.Nodes.Cast<TreeNode>().Select(node => node.Text));
                level.Expand();
                foreach (ConcreteEntity pad in new[] { first, second })
                {
                    JobTreeView.JobTreeNode node = level.Nodes.Cast<JobTreeView.JobTreeNode>().Single(listed => listed.EntityID == pad.ID);
                    Click(frame.JobTree, node);
                    Idle(frame);
                    Assert.Equal(new ISelectable[] { pad }, plan.JobPortal.Job.SelectedItems.Select(detail => detail.Entity));
                    Assert.Same(node, Assert.Single(level.Nodes.Cast<TreeNode>(), listed => listed.BackColor == SystemColors.Highlight));
                    List<float> selected = SelectionColored(planView);
                    Assert.NotEmpty(selected);
                    Assert.All(selected, x => Assert.Equal(pad == first, x < 0.5f));
                }
                var args = new UICommandArgs(ViewType.None);
                services.UIServices.AppPortal.UICommands(args, plan);
                Assert.True(args.AllCommands.Cast<Command>().Single(command => command.UniqueID == ZoomToSelection).Enabled);
                // a press on empty ground in the plan clears the selection: the tree highlights no node
                Point ground = planView.WPtoDP(new PointF(60, 60));
                typeof(DrawingView).GetMethod("OnMouseDown", Hidden).Invoke(planView, new object[] { new MouseEventArgs(MouseButtons.Left, 1, ground.X, ground.Y, 0) });
                Idle(frame);
                Assert.Empty(plan.JobPortal.Job.SelectedItems);
                Assert.DoesNotContain(level.Nodes.Cast<TreeNode>(), listed => listed.BackColor == SystemColors.Highlight);
            });
        }

        // An MXF file's wall imported into a new job behind the licence, by the job's 3D
        // trace manager as the program runs its import once the licence allows it, the file dialog
        // answered with the file: the job tree lists the trace by its name; a click on its node
        // selects it, and the trace tab shows Convert trace objects enabled.
        [Fact]
        public void AnImportedTraceIsListedInTheJobTreeAndAClickOnItsNodeEnablesItsConversion()
        {
            string file = ManagerTrace3DTests.WriteMxf("1.0", new MxfEntityData { Name = "W1", ObjectType = TraceObjectType.Wall, EntityInformation = new WallImportArgs { WallThickness = 5.5f } });
            try
            {
                WithMainWindow(frame =>
                {
                    var plan = (IViewRouterEx)NewJobsPlan(frame, "Shed.mmdl").ViewRouter;
                    ManagerTrace3D manager = plan.JobPortal.Managers.OfType<ManagerTrace3D>().Single();
                    Assert.True(manager.RouteCommand(manager.AllValidCommands[0].SubCommands[0], ViewType.Plan));
                    CommandStep step = manager.GetNextCommandStep();
                    // the window's open file dialog answers a chosen file so (MainFrame.ShowUserMessage)
                    step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
                    step.UserMessage.Message = file;
                    Assert.True(manager.CommandStepUserResults(step));
                    manager.GetNextCommandStep();
                    ITraceEntity3D trace = plan.JobPortal.Job.CurrentLevel.Entities.OfType<ITraceEntity3D>().Single();
                    Idle(frame);
                    TreeNode level = Assert.Single(frame.JobTree.jobTree.Nodes.Cast<TreeNode>());
                    level.Expand();
                    JobTreeView.JobTreeNode node = level.Nodes.Cast<JobTreeView.JobTreeNode>().Single(listed => listed.EntityID == trace.ID);
                    Assert.Equal("W1", node.Text);
                    Click(frame.JobTree, node);
                    Assert.Same(trace, Assert.Single(plan.JobPortal.Job.SelectedItems.Cast<HitTestDetail>()).Entity);
                    Assert.True(RibbonButton(frame, "DetailTrace3DMenu", "Make Complete Trace").Enabled);
                });
            }
            finally
            {
                File.Delete(file);
            }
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

        // The button of the command on the window's tab of the label, as the window shows it once it
        // idles, the tab is chosen, and it idles again.
        private static ButtonItem RibbonButton(MainFrame window, string tabLabel, string command)
        {
            Application.RaiseIdle(EventArgs.Empty);
            var ribbon = (RibbonControl)typeof(CommandInterface).GetField("ribbonControlMain", Hidden).GetValue(window.CommandUI);
            RibbonTabItem tab = ribbon.Items.OfType<RibbonTabItem>().Single(item => item.Text == tabLabel && item.Visible);
            tab.Checked = true;
            Application.RaiseIdle(EventArgs.Empty);
            IEnumerable<BaseItem> WithSubItems(IEnumerable<BaseItem> items) =>
                items.SelectMany(item => new[] { item }.Concat(WithSubItems(item.SubItems.Cast<BaseItem>())));
            return WithSubItems(tab.Panel.Controls.OfType<RibbonBar>().SelectMany(bar => bar.Items.Cast<BaseItem>()))
                .OfType<ButtonItem>().Single(button => button.Text == command && button.Visible);
        }

        // With the job's plan view active, the Views tab's 3D View button (the View menu's command of
        // the renderer beside the program): its click opens a 3D view of the job in
        // a window of its own and ends; that window's View3D tab has the camera buttons enabled, and
        // Rotate Camera Up turns the view's camera.
        [Fact]
        public void The3DViewButtonOpensTheJobIn3DInAWindowOfItsOwnWhoseCameraButtonsTurnIt()
        {
            WithMainWindow(frame =>
            {
                Application.RaiseIdle(EventArgs.Empty);
                NewJobWithAPad(frame, "Loft.mmdl");
                Assert.Equal(ViewType.PlanView, frame.ActiveView.ViewType);
                RibbonButton(frame, "Views", "3D View").RaiseClick();
                Assert.False(services.UIServices.AppPortal.HasCurrentCommand);
                MainFrame window = Assert.Single(frame.AllViewFrames, viewFrame => viewFrame != frame);
                try
                {
                    var view = Assert.IsType<ProjectionView>(window.ActiveView);
                    Assert.Equal(frame.ActiveViewRouter.FullName, view.ViewRouter.FullName);
                    Assert.True(window.Visible && view.Visible);
                    ButtonItem turn = RibbonButton(window, "View3D", "Rotate Camera Up");
                    Assert.True(turn.Enabled);
                    ViewBookmark before = view.Bookmark;
                    turn.RaiseClick();
                    Assert.NotEqual(before.LookatY, view.Bookmark.LookatY);
                    Assert.Equal(before.CameraY, view.Bookmark.CameraY);
                }
                finally
                {
                    // Closed by the user, the window is not made again at the next start.
                    window.Close();
                }
            });
        }

        // In the job's 3D view, opened by its button, the Concrete tab's button
        // starts the concrete input; set to the rectangle input, it takes two presses through the
        // view's own mouse events: the pad's corners are the world points that the view's camera
        // shows at the pixels pressed, and the plan view draws the pad at its next idle.
        [Fact]
        public void TheConcreteInputDrawsAPadUnderThePressesInThe3DView()
        {
            WithMainWindow(frame =>
            {
                Application.RaiseIdle(EventArgs.Empty);
                DrawingView plan = NewJobsPlan(frame, "Yard.mmdl");
                RibbonButton(frame, "Views", "3D View").RaiseClick();
                MainFrame window = Assert.Single(frame.AllViewFrames, viewFrame => viewFrame != frame);
                try
                {
                    var view = Assert.IsType<ProjectionView>(window.ActiveView);
                    ButtonItem input = RibbonButton(window, "Concrete", "Input concrete");
                    Assert.True(input.Enabled);
                    LabelManagerTests.StartRectangleInput(services.UIServices.AppPortal, view.ViewRouter, 0, input.RaiseClick);
                    var pressed = new[] { new Point(view.ClientSize.Width / 4, view.ClientSize.Height / 4), new Point(view.ClientSize.Width * 3 / 4, view.ClientSize.Height * 2 / 3) };
                    foreach (Point pixel in pressed)
                    {
                        // The pointer moves there, then the left button goes down and up.
                        var move = new MouseEventArgs(MouseButtons.None, 0, pixel.X, pixel.Y, 0);
                        var press = new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0);
                        foreach (var (handler, mouse) in new[] { ("OnMouseMove", move), ("OnMouseDown", press), ("OnMouseUp", press) })
                            typeof(ProjectionView).GetMethod(handler, Hidden).Invoke(view, new object[] { mouse });
                    }
                    ConcreteEntity pad = view.ViewRouter.JobPortalEx().Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<ConcreteEntity>().Single();
                    foreach (var (pixel, corner) in new[] { (pressed[0], pad.PlanPolygon.Points[0]), (pressed[1], pad.PlanPolygon.Points[2]) })
                    {
                        PointF shown = view.RendererTypeEx.Project(new Vector3DStruct(corner.X, corner.Y, 0));
                        Assert.InRange(shown.X, pixel.X - 1, pixel.X + 1);
                        Assert.InRange(shown.Y, pixel.Y - 1, pixel.Y + 1);
                    }
                    Idle(frame);
                    Assert.Contains(plan.DrawingBuffer.OfType<GroupPrimitive>(), group => group.ID == pad.ID);
                }
                finally
                {
                    window.Close();
                }
            });
        }

        // In a new job's 3D view, opened beside its plan and brought to the front by its tab,
        // the Concrete tab's button starts the concrete input, set to the rectangle input. Two presses
        // through the view's own mouse events give a pad, and Escape through the view's own key event
        // (whose input has no point) ends the command. Escape again, with no command running, in the
        // 3D view and then in the plan, raises nothing, nor does the window's idle after it (issue
        // 151, item 4).
        [Fact]
        public void EscapeInANewJobs3DViewEndsTheConcreteInputItsPressesGaveAPad()
        {
            WithMainWindow(frame =>
            {
                Application.RaiseIdle(EventArgs.Empty);
                DrawingView plan = NewJobsPlan(frame, "Hog Barn.mmdl");
                ProjectionView view = frame.ChildViews.OfType<ProjectionView>().Single();
                view.Activate();
                LabelManagerTests.StartRectangleInput(services.UIServices.AppPortal, view.ViewRouter, 0, RibbonButton(frame, "Concrete", "Input concrete").RaiseClick);
                foreach (Point pixel in new[] { new Point(view.ClientSize.Width / 4, view.ClientSize.Height / 4), new Point(view.ClientSize.Width * 3 / 4, view.ClientSize.Height * 2 / 3) })
                {
                    var move = new MouseEventArgs(MouseButtons.None, 0, pixel.X, pixel.Y, 0);
                    var press = new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0);
                    foreach (var (handler, mouse) in new[] { ("OnMouseMove", move), ("OnMouseDown", press), ("OnMouseUp", press) })
                        typeof(ProjectionView).GetMethod(handler, Hidden).Invoke(view, new object[] { mouse });
                }
                MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", Hidden);
                foreach (DrawingView escaped in new[] { view, view, plan })
                {
                    escaped.Activate();
                    Assert.Same(escaped, frame.ActiveView);
                    keyDown.Invoke(escaped, new object[] { new KeyEventArgs(Keys.Escape) });
                    Assert.False(services.UIServices.AppPortal.HasCurrentCommand);
                }
                Idle(frame);
                Assert.Single(plan.ViewRouter.JobPortalEx().Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<ConcreteEntity>());
            });
        }

        // The window's tab of the label once the window has idled, and the buttons made on it.
        private static RibbonTabItem Tab(ApplicationFrame frame, string label, out List<ButtonItem> buttons)
        {
            frame.UpdateUICommands();
            Application.RaiseIdle(EventArgs.Empty);
            var ribbon = (RibbonControl)typeof(CommandInterface).GetField("ribbonControlMain", Hidden).GetValue(frame.CommandUI);
            RibbonTabItem tab = ribbon.Items.OfType<RibbonTabItem>().Single(item => item.Text == label);
            buttons = tab.Panel.Controls.OfType<RibbonBar>().SelectMany(bar => bar.Items.Cast<BaseItem>())
                .SelectMany(container => container.SubItems.Cast<BaseItem>()).OfType<ButtonItem>().ToList();
            return tab;
        }

        // The window made its ribbon as it started, before any job. In a new job's
        // plan, the trace tab has its button, shown only while a 3D trace is selected, and the truss
        // tab is hidden; in a gable truss's elevation, the truss tab has its three buttons, of which
        // the dado cuts' is enabled (the strongback's shows under the HSM configuration, the gusset
        // line type's is enabled with a repair gusset selected) and starts the command; the concrete
        // input is placed for the projection views it is made for.
        [Fact]
        public void TheJobsCommandsAreButtonsOfTheirCategoriesTabsEnabledWhereOfferedAndAClickStartsOne()
        {
            WithMainWindow(frame =>
            {
                Application.RaiseIdle(EventArgs.Empty);
                IViewRouter viewRouter = services.NewJob(new NewJobOptions(Path.Combine(folder, "Loft.mmdl"), frame.UniqueAppID, JobApplicationStyle.FramedEngineering));
                frame.NewJobLoaded(viewRouter);
                frame.OpenViewsIntoJob(viewRouter);
                Assert.False(Tab(frame, "DetailTrace3DMenu", out List<ButtonItem> trace).Visible);
                Assert.False(Assert.Single(trace).Visible);
                Assert.False(Tab(frame, "Truss", out _).Visible);

                IJobPortalEx portal = ((IViewRouterEx)viewRouter).JobPortal;
                IViewRouter elevation = portal.NewViewRouter(DadoCutsCommandTests.AddGableTruss(portal));
                Assert.True(frame.ProcessViewChange(new ViewUpdate(elevation, ViewUpdate.ActionType.InsertNewView, ViewType.Elevation, -1)));
                Assert.True(Tab(frame, "Truss", out List<ButtonItem> truss).Visible);
                Assert.Equal(3, truss.Count);
                ButtonItem dadoCuts = Assert.Single(truss, button => button.Visible && button.Enabled);
                var routed = new List<Command>();
                services.UIServices.AppPortal.CommandRoutingBegin += (command, router, input) => routed.Add(command);
                dadoCuts.RaiseClick();
                Assert.Equal("DadoCuts", Assert.Single(routed).CommandName);
                Assert.True(services.UIServices.AppPortal.HasCurrentCommand);

                CommandTabPage concrete = frame.CommandUI.CommandTree.TabSet.Single(page => page.Label == "Concrete");
                Command input = services.UIServices.GetAllCommands().Cast<Command>().Single(command => command.MenuCategory == MenuCategories.Concrete);
                Assert.Equal(input.UniqueID, concrete.Single().Single().CommandID);
                Assert.Equal(input.CommandView, concrete.Views);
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
                DropOnWindow(frame, file);
                Assert.Equal(file, frame.ActiveViewRouter?.FullName);
            });
        }

        // A saved job with two pads opened in the window, its plan idled: the plan's own
        // wheel event, three steps forward with the mouse on a pad's corner, zooms in about it (the
        // corner stays under the mouse), and three steps back zoom out again.
        [Fact]
        public void TheWheelZoomsThePlanInAndOutAboutTheMouse()
        {
            string file = Path.Combine(folder, "Barn Pads.mmdl");
            var saved = (IViewRouterEx)services.NewJob(new NewJobOptions(file, "UI", JobApplicationStyle.FramedEngineering));
            saved.Subscribe(null, ViewType.Plan);
            saved.Activate();
            LabelManagerTests.DrawPad(services.UIServices.AppPortal, saved, 0, new FPoint(0, 0), new FPoint(48, 30));
            LabelManagerTests.DrawPad(services.UIServices.AppPortal, saved, -6, new FPoint(60, 0), new FPoint(100, 20));
            Assert.True(saved.JobPortal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob("UI", file);
            WithMainWindow(frame =>
            {
                DropOnWindow(frame, file);
                Idle(frame);
                var plan = (DrawingView)frame.ActiveView;
                var corner = new PointF(48, 30);
                Point pixel = plan.WPtoDP(corner);
                Cursor.Position = plan.PointToScreen(pixel);
                float fitted = plan.Bookmark.ZoomScale;
                foreach (int delta in new[] { 120, -120 })
                {
                    for (int step = 0; step < 3; step++)
                        typeof(Control).GetMethod("OnMouseWheel", Hidden).Invoke(plan, new object[] { new MouseEventArgs(MouseButtons.None, 0, pixel.X, pixel.Y, delta) });
                    Assert.Equal(delta > 0 ? fitted * Math.Pow(2, 0.6) : fitted, plan.Bookmark.ZoomScale, 1e-3);
                    Point shown = plan.WPtoDP(corner);
                    Assert.InRange(shown.X, pixel.X - 1, pixel.X + 1);
                    Assert.InRange(shown.Y, pixel.Y - 1, pixel.Y + 1);
                }
            });
        }

        // The file dropped on the main window, as its views' drop handler hands it on.
        internal static void DropOnWindow(ApplicationFrame frame, string file)
        {
            typeof(MainFrame).GetMethod("HandleFileDragDrop", Hidden).Invoke(frame, new object[] { file, Point.Empty });
        }
    }
}
