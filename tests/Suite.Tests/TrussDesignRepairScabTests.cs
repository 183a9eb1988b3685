using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Remoting;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Parts.RepairParts;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Xunit;
using Line = LormeNix.Geometry.Line;

namespace Suite.Tests
{
    /// <summary>
    /// Part 215's repair scab entity: made by the job's truss design manager (324) for each scab of a
    /// truss's design (280's RepairScab), drawn in the truss's elevation by its repair status, its
    /// label hung under a bottom chord's scab.
    /// </summary>
    public class TrussDesignRepairScabTests : JobServicesTests
    {
        // A 48 long, 3.5 deep scab on a bottom chord, from x 10, with its centre, top and bottom lines.
        static RepairScab Scab(RepairStatus status)
        {
            var scab = new RepairScab();
            scab.SetScabLabel("BC1");
            scab.Material = EngineeringProcessTests.Fake<IMaterial>.Of(new Dictionary<string, object> { ["Name"] = "2x4 SPF #2", ["Id"] = Guid.NewGuid() });
            scab.Polygon = new Polygon2D(new List<Point2D> { new Point2D(10, 0), new Point2D(58, 0), new Point2D(58, 3.5f), new Point2D(10, 3.5f) });
            scab.MLine = new MLineCollection(3);
            scab.MLine[LineLocn.Center] = new MLine(scab, LineLocn.Center, new Line(new Point2D(10, 1.75f), new Point2D(58, 1.75f)));
            scab.MLine[LineLocn.Top] = new MLine(scab, LineLocn.Top, new Line(new Point2D(10, 3.5f), new Point2D(58, 3.5f)));
            scab.MLine[LineLocn.Bottom] = new MLine(scab, LineLocn.Bottom, new Line(new Point2D(10, 0), new Point2D(58, 0)));
            scab.IsOnBottomChord = true;
            scab.RepairStatus = status;
            return scab;
        }

        static TrussDesignITruss DesignedTruss(params IRepairScab[] scabs)
        {
            var pieces = TrussOnlyImporterTests.Stub<ITrussPieces>.Of(new Dictionary<string, object> { ["RepairScabs"] = scabs });
            var design = TrussOnlyImporterTests.Stub<IDesignTruss>.Of(new Dictionary<string, object> { ["Name"] = "A1", ["ID"] = Guid.NewGuid(), ["Pieces"] = pieces });
            return new TrussDesignITruss(design) { MessyOffset = new FPoint(100, 50), CapOriginOffset = new FPoint(1, 2) };
        }

        static PolyLine Outline(TrussDesignRepairScab scab)
        {
            DrawingBuffer buffer = scab.GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default);
            return Assert.IsType<GroupPrimitive>(Assert.Single(buffer.Primitives)).Primitives.OfType<PolyLine>().First();
        }

        static Mask ScabMask(RepairTrussLineID line) => Types.MaskDetail(FamilyType.RepairScab, line);

        [Fact]
        public void A_trusss_failed_scab_is_made_by_the_job_drawn_failed_in_its_elevation_and_labelled_under_its_chord()
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, "Repair.job"), "UI", JobApplicationStyle.FramedEngineering));
            RepairScab part = Scab(RepairStatus.FailedScab);
            TrussDesignITruss truss = DesignedTruss(part);
            viewRouter.JobPortal.Job.CurrentLevel.AddEntity(truss);

            // The truss tells the job of its change; the job's truss design manager hears of it.
            viewRouter.JobPortal.Job.EntityChanged(truss, EntityChangeType.EntityMemberChange);

            TrussDesignRepairScab scab = Assert.Single(truss.TrussDesignEntities.OfType<TrussDesignRepairScab>());
            Assert.Same(part, scab.RepairScab);
            Assert.Same(truss, scab.ParentTrussProfile);
            var offset = new FPoint(101, 52);
            PointF[] expected = part.Polygon.Select(p => p.ToStructurePoint((x, y) => new PointF(x, y), offset)).ToArray();
            PolyLine outline = Outline(scab);
            Assert.Equal(expected, outline.Points);
            Assert.Equal(ScabMask(RepairTrussLineID.FailedScab), outline.ColorMask);

            // The label (the drawing utility's call): the part's label and "Scab", from the scab's
            // lowest left corner, hung below it along the scab.
            var gp = new GroupPrimitive(truss.ID);
            scab.DrawMemberLabel(gp, ViewType.Elevation, scab.NotchedPolygon(), DrawingBufferArgs.Default, scab.RepairScab.IsOnBottomChord, out GroupPrimitive label, out FPoint at);
            TextString text = Assert.Single(label.Primitives.OfType<TextString>());
            Assert.Equal("BC1Scab", text.Text);
            Assert.Equal(expected[0], new PointF(at.X, at.Y));
            Assert.Equal(ScabMask(RepairTrussLineID.RepairLabel), text.ColorMask);

            // A scab taken off the design takes its entity with it.
            truss.TrussDesign = DesignedTruss().TrussDesign;
            viewRouter.JobPortal.Job.EntityChanged(truss, EntityChangeType.EntityMemberChange);
            Assert.Empty(truss.TrussDesignEntities.OfType<TrussDesignRepairScab>());
        }

        [Fact]
        public void A_scab_is_drawn_inactive_until_designed_and_hatched_on_the_face_it_is_applied_to()
        {
            TrussDesignITruss truss = DesignedTruss();
            RepairScab part = Scab(RepairStatus.NotRepaired);
            var scab = new TrussDesignRepairScab(part) { Parent = truss };
            Assert.Equal(ScabMask(RepairTrussLineID.InactiveScab), Outline(scab).ColorMask);

            part.RepairStatus = RepairStatus.Scab;
            Assert.Equal(ScabMask(RepairTrussLineID.Scab), Outline(scab).ColorMask);

            // A front (top) face scab is hatched one way, a scab on both faces both ways.
            Func<int> hatches = () => scab.GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default).Primitives.OfType<GroupPrimitive>()
                .SelectMany(g => g.Primitives.OfType<Daldaren.Shared.DrawingPrimitives.Line>()).Count(l => l.ColorMask == ScabMask(RepairTrussLineID.ConnectionNailing));
            part.ApplicationFace = RepairApplicationFace.Top;
            int oneFace = hatches();
            Assert.True(oneFace > 0);
            part.ApplicationFace = RepairApplicationFace.Both;
            Assert.True(hatches() > oneFace);
        }
    }
}
