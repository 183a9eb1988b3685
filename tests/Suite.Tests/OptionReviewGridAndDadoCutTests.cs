using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Remoting;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussDesignEngine.Commands;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 324's option review grid: the grid of option pictures that the review grid command
    /// fills, drawn in plan (one bordered cell per row and elevation, a picture and its name in
    /// each filled cell).
    /// </summary>
    public class OptionReviewGridTests
    {
        sealed class Preview : IOptionPreview
        {
            public string Name { get; set; }

            public DrawingBuffer CachedDrawingBuffer { get; } = new DrawingBuffer();
        }

        static IOptionReviewGridContainer Grid()
        {
            Type type = typeof(Daldaren.ServiceManager.Options.OptionsManager).Assembly.GetType("Daldaren.ServiceManager.Options.OptionReviewGridContainer", true);
            var grid = (IOptionReviewGridContainer)Activator.CreateInstance(type, true);
            ((EntityBase)grid).Parent = EngineeringProcessTests.Fake<IEntityParent>.Of(new Dictionary<string, object> { ["EntityChanged"] = null });
            return grid;
        }

        static GroupPrimitive PlanGroup(IOptionReviewGridContainer grid)
        {
            DrawingBuffer buffer = ((EntityBase)grid).GetDrawingBuffer(ViewType.Plan, DrawingBufferArgs.Default);
            return Assert.IsType<GroupPrimitive>(Assert.Single(buffer.Primitives));
        }

        [Fact]
        public void The_grid_lays_its_rows_down_and_its_elevations_across_each_cell_a_border_and_a_filled_one_its_picture_and_name()
        {
            var grid = Grid();
            Assert.False(grid.OptionReviewGridActive);
            var previews = new Dictionary<string, IOptionPreview[]>
            {
                ["B"] = new IOptionPreview[] { null, new Preview { Name = "B-2" } },
                ["A"] = new IOptionPreview[] { new Preview { Name = "A-1" }, new Preview { Name = "A-2" } },
            };

            grid.FillReviewGrid(previews, new RectangleF(0, 0, 10, 5));

            Assert.True(grid.OptionReviewGridActive);
            GroupPrimitive group = PlanGroup(grid);
            var cells = group.Primitives.OfType<GroupPrimitive>().ToList();
            Assert.Equal(4, cells.Count);
            // Row A (first by name) at the top, row B one cell below; each elevation one cell further right.
            var borders = cells.Select(c => c.Primitives.OfType<RectanglePoly>().Single().WorldBounds()).ToList();
            Assert.Equal(new RectangleF(10, 0, 10, 5), borders[0]);
            Assert.Equal(new RectangleF(20, 0, 10, 5), borders[1]);
            Assert.Equal(new RectangleF(10, -5, 10, 5), borders[2]);
            Assert.Equal(new RectangleF(20, -5, 10, 5), borders[3]);
            Assert.Equal(new[] { "A-1", "A-2", "B-2" }, cells.SelectMany(c => c.Primitives.OfType<TextString>()).Select(t => t.Text));
            var pictures = group.Primitives.OfType<EmbeddedView>().ToList();
            Assert.Equal(3, pictures.Count);
            Assert.Equal(new RectangleF(20, -5, 10, 5), pictures[2].WorldBounds());
            Assert.Equal(new PointF(5, 2.5f), pictures[2].ViewCenter);
            Assert.Empty(((EntityBase)grid).GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default).Primitives);
        }

        [Fact]
        public void An_empty_selection_keeps_the_grid_and_clearing_it_leaves_an_empty_plan_group()
        {
            var grid = Grid();
            grid.FillReviewGrid(new Dictionary<string, IOptionPreview[]> { ["A"] = new IOptionPreview[] { new Preview { Name = "A-1" } } }, new RectangleF(0, 0, 4, 4));

            grid.FillReviewGrid(new Dictionary<string, IOptionPreview[]>(), new RectangleF(0, 0, 1, 1));
            Assert.Single(PlanGroup(grid).Primitives.OfType<GroupPrimitive>());

            grid.ClearPreviews();
            Assert.False(grid.OptionReviewGridActive);
            Assert.Empty(PlanGroup(grid).Primitives);
        }
    }

    /// <summary>
    /// Part 215's dado cut entity: a cut on a truss design's chord, drawn in the truss's elevation
    /// only, as its outline and the edge it is cut from.
    /// </summary>
    public class TrussDesignDadoCutTests
    {
        public TrussDesignDadoCutTests()
        {
            // The cut's outline is in the suite's units, the elevation in internal units.
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
        }

        sealed class Cut : IDadoCut
        {
            public IList<Point2D> Polygon { get; } = new List<Point2D> { new Point2D(2, 0), new Point2D(2, 1), new Point2D(6, 1), new Point2D(6, 0) };

            public DadoCutEdgePlacement CutEdgePlacement { get; set; }

            public Point2D CutCenter { get; set; }

            public float CutLength { get; set; }

            public float CutDepth { get; set; }

            public float CutOffsetDistance { get; set; }

            public DadoCutOffsetDirection CutOffsetDirection { get; set; }
        }

        static TrussDesignDadoCut DadoCut(float memberAngle, DadoCutEdgePlacement placement, bool inJob = true)
        {
            var truss = new TrussDesignITruss(null) { MessyOffset = new FPoint(100, 50), CapOriginOffset = new FPoint(1, 2) };
            BribeLio level = inJob ? new BribeLio() : null;
            ITrussMember chord = EngineeringProcessTests.Fake<ITrussMember>.Of(new Dictionary<string, object> { ["Angle"] = memberAngle });
            var member = new TrussDesignWoodMember(truss, chord) { Parent = level };
            return new TrussDesignDadoCut(member, new Cut { CutEdgePlacement = placement }) { Parent = level };
        }

        static List<PolyLine> Elevation(TrussDesignDadoCut cut)
        {
            DrawingBuffer buffer = cut.GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default);
            return Assert.IsType<GroupPrimitive>(Assert.Single(buffer.Primitives)).Primitives.OfType<PolyLine>().ToList();
        }

        [Fact]
        public void A_cut_is_drawn_in_elevation_as_its_outline_in_the_structure_and_its_top_edge_on_a_level_chord()
        {
            TrussDesignDadoCut cut = DadoCut(0, DadoCutEdgePlacement.Top);
            PointF[] expected = cut.InternalDadoCut.Polygon
                .Select(p => p.ToStructurePoint((x, y) => new PointF(x, y), new FPoint(101, 52))).ToArray();

            List<PolyLine> lines = Elevation(cut);

            Assert.Equal(2, lines.Count);
            Assert.Equal(expected, lines[0].Points);
            Assert.True(lines[0].Closed);
            Assert.Equal(new[] { expected[1], expected[2] }, lines[1].Points);
            Assert.Empty(cut.GetDrawingBuffer(ViewType.Plan, DrawingBufferArgs.Default).Primitives);
        }

        [Fact]
        public void On_a_vertical_chord_the_left_edge_is_the_cuts_bottom_and_a_cut_outside_the_job_draws_nothing()
        {
            TrussDesignDadoCut cut = DadoCut((float)(Math.PI / 2), DadoCutEdgePlacement.Left);
            PointF[] outline = Elevation(cut)[0].Points;
            Assert.Equal(new[] { outline[0], outline[3] }, Elevation(cut)[1].Points);

            Assert.Empty(Elevation(DadoCut(0, DadoCutEdgePlacement.Top, inJob: false)));
        }
    }

    /// <summary>
    /// Part 324's dado cuts command on a designed truss of a job: a click on a chord's
    /// outline adds a cut through the design engine's command, and the truss design manager adds
    /// its entity to the truss, drawn in the truss's elevation.
    /// </summary>
    public class DadoCutsCommandTests : TrussElevationCommandTestBase
    {
        public DadoCutsCommandTests() : base(nameof(DadoCutsCommandTests))
        {
        }

        // A 2x4 top chord, level, 120 in long and 3.5 in deep (suite units, relative to the truss).
        static ITrussMember TopChord()
        {
            var centre = EngineeringProcessTests.Fake<IMLine>.Of(new Dictionary<string, object>
            {
                ["Where"] = LineLocn.Center,
                ["Line"] = new LormeNix.Geometry.Line(new Point2D(0, 1.75f), new Point2D(120, 1.75f)),
            });
            return EngineeringProcessTests.Fake<ITrussMember>.Of(new Dictionary<string, object>
            {
                ["MemberType"] = MemberType.TC,
                ["Angle"] = 0f,
                ["IsOnFlat"] = false,
                ["Polygon"] = new Polygon2D(new Point2D(0, 0), new Point2D(0, 3.5f), new Point2D(120, 3.5f), new Point2D(120, 0)),
                ["MLine"] = new[] { centre },
                ["Material"] = EngineeringProcessTests.Fake<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial>.Of(new Dictionary<string, object> { ["Name"] = "2x4 SPF #2" }),
                ["Label"] = "T1",
            });
        }

        // A gable truss's design (the dado cuts command is offered on gable and hip trusses) in a new
        // job, its elevation open; the dado cuts command of the truss design manager there.
        internal static IViewRouterEx GableElevation(IServices services, string file, out TrussDesignITruss truss, out Command dadoCuts)
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(file, "UI", JobApplicationStyle.FramedEngineering));
            IJobPortalEx portal = viewRouter.JobPortal;
            truss = AddGableTruss(portal);
            var elevation = (IViewRouterEx)portal.NewViewRouter(truss);
            elevation.Subscribe(null, ViewType.Elevation);
            elevation.Activate();
            Assert.True(services.UIServices.AppPortal.TryGetCommandFromGuid(new Guid("26C16D4D-33D4-4DFE-9D29-99CF9FF51180"), elevation, out dadoCuts));
            return elevation;
        }

        // A gable truss with its 120 in top chord, added to the job's level.
        internal static TrussDesignITruss AddGableTruss(IJobPortalEx portal)
        {
            IDesignTruss design = TrussOnlyImporterTests.Stub<IDesignTruss>.Of(new Dictionary<string, object>
            {
                ["Name"] = "G1",
                ["ID"] = Guid.NewGuid(),
                ["Defaults"] = TrussOnlyImporterTests.Stub<LormeNix.TrussBase.ITrussDefaults>.Of(new Dictionary<string, object> { ["TrussApplicationType"] = LormeNix.Defaults.TrussApplicationType.Gable }),
            });
            var truss = new TrussDesignITruss(design) { MessyOffset = new FPoint(100, 50) };
            var component = new TrussDesignComponent { Parent = truss };
            component.AddMember(new TrussDesignChordMember(truss, TopChord()));
            truss.TrussDesignEntities.Add(component);
            portal.Job.CurrentLevel.AddEntity(truss);
            return truss;
        }

        // Whether the program offers the command in the view, as the window asks before it shows its buttons.
        internal static bool Offered(IServices services, IViewRouterEx view, Command command)
        {
            var args = new UICommandArgs(ViewType.TrussElevation);
            services.UIServices.AppPortal.UICommands(args, view);
            return args.AllCommands.Contains(command) && command.Enabled;
        }

        [Fact]
        public void A_click_on_a_chord_adds_a_cut_drawn_in_the_elevation_and_a_cut_past_the_chords_end_is_refused()
        {
            // The program's own design engine, handed over when it made its services.
            IViewRouterEx elevation = GableElevation(services, Path.Combine(folder, "Gable.job"), out TrussDesignITruss truss, out Command dadoCuts);
            Assert.True(Offered(services, elevation, dadoCuts));

            IAppPortal app = services.UIServices.AppPortal;
            var steps = new List<CommandStep>();
            CommandStepCompleteDelegate shown = (router, step) =>
            {
                steps.Add(step);
                // The user gives the new cut a length and a depth from the chord's top in its grid.
                if (step.ModelessGridStyle?.Properties is DisplayDadoCutProperties grid)
                {
                    grid.ContainedProperties.CutLength = 3.5f;
                    grid.ContainedProperties.CutDepth = 0.75f;
                    grid.ContainedProperties.CutEdgePlacement = DadoCutEdgePlacement.Top;
                }
            };
            app.CommandStepComplete += shown;
            try
            {
                // The chord's outline is drawn to click on (the elevation: the truss's offset and internal units).
                Units units = UnitsFactory.DefaultInstance;
                Func<float, float, FPoint> at = (x, y) => new FPoint(units.DistanceFromSuite(x) + 100, units.DistanceFromSuite(y) + 50);
                CommandStep step = RunAndClick(app, dadoCuts, elevation, at(30, 1), steps);

                Assert.True(step.CycleCommand);
                TrussDesignDadoCut cut = Assert.Single(truss.TrussDesignEntities.OfType<TrussDesignDadoCut>());
                Assert.Equal(new PointF(30, 1.75f), new PointF(cut.InternalDadoCut.CutCenter.X, cut.InternalDadoCut.CutCenter.Y));
                Assert.Equal(28.25f, cut.InternalDadoCut.CutOffsetDistance, 3);
                PolyLine outline = Elevation(cut)[0];
                Assert.Equal(new[] { at(28.25f, 2.75f), at(28.25f, 3.5f), at(31.75f, 3.5f), at(31.75f, 2.75f) }.Select(p => new PointF(p.X, p.Y)), outline.Points);

                // Mistake: a cut centred 1 in from the chord's end would run 0.75 in past it.
                step = RunAndClick(app, dadoCuts, elevation, at(119, 1), steps);

                Assert.Equal("The dado cut extends past the end of the chord.", step.UserMessage.Message);
                Assert.Equal("Invalid Input", step.UserMessage.MessageTitle);
                Assert.Single(truss.TrussDesignEntities.OfType<TrussDesignDadoCut>());
            }
            finally
            {
                app.CommandStepComplete -= shown;
            }
        }

        [Fact]
        public void A_cut_too_deep_after_one_past_the_chords_end_is_refused_with_the_depth_message_alone()
        {
            IViewRouterEx elevation = GableElevation(services, Path.Combine(folder, "Gable.job"), out TrussDesignITruss truss, out Command dadoCuts);
            IAppPortal app = services.UIServices.AppPortal;
            var steps = new List<CommandStep>();
            float depth = 0.75f;
            CommandStepCompleteDelegate shown = (router, step) =>
            {
                steps.Add(step);
                if (step.ModelessGridStyle?.Properties is DisplayDadoCutProperties grid)
                {
                    grid.ContainedProperties.CutLength = 3.5f;
                    grid.ContainedProperties.CutDepth = depth;
                }
            };
            app.CommandStepComplete += shown;
            try
            {
                Units units = UnitsFactory.DefaultInstance;
                Func<float, FPoint> at = x => new FPoint(units.DistanceFromSuite(x) + 100, units.DistanceFromSuite(1) + 50);
                Assert.Equal("The dado cut extends past the end of the chord.", RunAndClick(app, dadoCuts, elevation, at(119), steps).UserMessage.Message);

                // A 2x4's cut may be 1.75 in deep at most.
                depth = 2;
                string message = RunAndClick(app, dadoCuts, elevation, at(30), steps).UserMessage.Message;

                Assert.StartsWith("The dado cut depth was too large for the selected chord. The max allowable depth is ", message);
                Assert.DoesNotContain("\n", message);
                Assert.Empty(truss.TrussDesignEntities.OfType<TrussDesignDadoCut>());
            }
            finally
            {
                app.CommandStepComplete -= shown;
            }
        }

        // The program runs the command in the elevation (its first step shows the new cut's grid),
        // then hands it the user's click; the step that follows is returned.
        static CommandStep RunAndClick(IAppPortal app, Command command, IViewRouterEx elevation, FPoint click, List<CommandStep> steps)
        {
            steps.Clear();
            app.DoCommand(command, elevation);
            Assert.IsType<DisplayDadoCutProperties>(Assert.Single(steps).ModelessGridStyle.Properties);
            var input = new UserInput { LeftButtonDown = true, Point = click };
            app.ProcessMouseButton(ref input, elevation);
            return steps.Last();
        }

        static List<PolyLine> Elevation(TrussDesignDadoCut cut)
        {
            DrawingBuffer buffer = cut.GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default);
            return Assert.IsType<GroupPrimitive>(Assert.Single(buffer.Primitives)).Primitives.OfType<PolyLine>().ToList();
        }

        [Fact]
        public void The_engine_refuses_a_cut_over_another_from_the_same_edge_or_as_deep_as_the_chord_and_a_deleted_cut_frees_its_place()
        {
            IModeledTrussFrame frame = TrussOnlyImporterTests.Stub<IModeledTrussFrame>.Of(new Dictionary<string, object>());
            ITrussMember chord = TopChord();
            var add = new ChordAddDadoCutCommand();
            Func<float, float, DadoCutEdgePlacement, DadoCutProperties> cutAt = (x, depth, edge) => new DadoCutProperties
            {
                CutCenter = new Point2D(x, 1.75f), CutLength = 3.5f, CutDepth = depth, CutEdgePlacement = edge,
            };
            IDadoCut first = add.Execute(frame, chord, cutAt(30, 0.75f, DadoCutEdgePlacement.Top));
            Assert.Equal(new[] { new Point2D(28.25f, 0), new Point2D(28.25f, 0.75f), new Point2D(31.75f, 0.75f), new Point2D(31.75f, 0) },
                add.Execute(frame, chord, cutAt(30, 0.75f, DadoCutEdgePlacement.Bottom)).Polygon);

            Assert.False(add.CanExecute(frame, chord, cutAt(32, 0.75f, DadoCutEdgePlacement.Top), out List<string> errors));
            Assert.Equal(new[] { "The dado cut overlaps another dado cut on the chord." }, errors);
            Assert.False(add.CanExecute(frame, chord, cutAt(60, 3.5f, DadoCutEdgePlacement.Top), out errors));
            Assert.Equal(new[] { "The dado cut depth must be less than the chord's depth." }, errors);

            Assert.True(new ChordDeleteDadoCutCommand().Execute(frame, chord, first));
            Assert.True(add.CanExecute(frame, chord, cutAt(32, 0.75f, DadoCutEdgePlacement.Top), out errors));
            Assert.Single(ChordDadoCuts.Of(frame));
        }
    }

    /// <summary>
    /// The program run as the viewer: its design engine is the viewer's own, which gives no command,
    /// so a truss's elevation opens with the truss design manager's engine commands not offered.
    /// </summary>
    public class ViewerTrussElevationTests : TrussElevationCommandTestBase
    {
        public ViewerTrussElevationTests() : base(nameof(ViewerTrussElevationTests), viewer: true)
        {
        }

        [Fact]
        public void As_the_viewer_a_gable_trusss_elevation_opens_with_the_dado_cut_and_strongback_commands_not_offered()
        {
            IViewRouterEx elevation = DadoCutsCommandTests.GableElevation(services, Path.Combine(folder, "Gable.job"), out _, out Command dadoCuts);
            Assert.True(services.UIServices.AppPortal.TryGetCommandFromGuid(InputStrongbackCommandTests.InputStrongback, elevation, out Command strongback));

            Assert.False(DadoCutsCommandTests.Offered(services, elevation, dadoCuts));
            Assert.False(DadoCutsCommandTests.Offered(services, elevation, strongback));
        }
    }
}