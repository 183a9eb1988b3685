using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Pieces;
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
}
