extern alias concrete;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Settings;
using Xunit;
using IMessage = Daldaren.ServiceInterfaces.Messages.IMessage;

namespace Suite.Tests
{
    /// <summary>
    /// Part 134's engineering process manager in a job made by the program's job engine: its
    /// analysis of a floor joist on three bearings under a point load.
    /// </summary>
    public class EngineeringProcessJobTests : JobServicesTests
    {
        public EngineeringProcessJobTests()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            GC.KeepAlive(UnitsFactory.DefaultInstance);
        }

        // A block of concrete (a beam, a pier) in the job: its plan from (x0, y0) to (x1, y1), its
        // bottom at the elevation, its depth above it.
        static ConcreteEntity Concrete(IJobPortalEx portal, float x0, float y0, float x1, float y1, float elevation, float depth)
        {
            var concrete = new ConcreteEntity
            {
                PlanPolygon = new PolygonN(new FPoint(x0, y0), new FPoint(x1, y0), new FPoint(x1, y1), new FPoint(x0, y1)),
                Properties = new ConcreteProperties { Depth = depth, Elevation = elevation },
            };
            portal.Job.CurrentLevel.AddEntity(concrete);
            return concrete;
        }

        // A new job of the program's job engine, and the load transfer
        // check by test load switched on in the job's structure check settings, as their grid keeps an edit.
        private IJobPortalEx NewJob(string name)
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, name), "UI", JobApplicationStyle.FramedEngineering));
            IJobPortalEx portal = viewRouter.JobPortal;
            var job = (JobBase)portal.Job;
            var checks = job.CreatePropertiesType<DisplayStructureCheckSettingsProperties>();
            var limits = (IStructureCheckSettings)checks.GetBaseProperties();
            limits.LoadTransferCheckByTestLoadEnabled = true;
            limits.LoadTransferCheckByTestLoadUnderloadLimitRatio = limits.LoadTransferCheckByTestLoadOverloadLimitRatio = 0.05f;
            job.SavePropertiesType(checks);
            return portal;
        }

        static NonModeledFloorJoist Joist(IJobPortalEx portal, string label)
        {
            var joist = new NonModeledFloorJoist(new NonModeledFloorJoistProperties
            {
                Label = label, HorizontalLength = 240, MemberLength = 240, Plies = 1, Spacing = 16,
                FloorLiveLoad = 2, FloorDeadLoad = 1, MaterialSelection = NonModeledSolidTests.Material(1.5f, 9.25f),
            });
            portal.Job.CurrentLevel.AddEntity(joist);
            return joist;
        }

        static EngineeringProcessManager Manager(IJobPortalEx portal)
            => (EngineeringProcessManager)portal.Managers.FindManager(typeof(IEngineeringProcessManager));

        static BearingsCollection Bearings(IJobPortalEx portal) => portal.Job.ConnectionManager.GetAllBearings(portal.Job);

        static MessageCollection Errors(IEngErrorsAndWarnings entity) => entity.GetMessages(Severity.Error);

        // The suite's floor joist (part 087's non-modelled joist) is passive: the run leaves it out
        // of its loads and analysis, and goes on to the load transfer checks over the job's bearings.
        // The non-modelled joist has no plan outline, so nothing bears it: the job's bearings are
        // those its connection manager finds between modelled structurals, a concrete beam on three
        // piers, worked out as the program does after an input (part 088's outlookers).
        [Fact]
        public void A_passive_floor_joist_is_left_out_of_the_analysis_whose_load_transfer_checks_read_the_bearings_of_the_jobs_connection_manager()
        {
            IJobPortalEx portal = NewJob("Joist");
            NonModeledFloorJoist joist = Joist(portal, "EPM1");
            var pointLoad = new DistLoad(-800, -800, new Point3D(60, 0, 0), new Point3D(60, 0, 0), LoadCaseComponent.Dead, LoadOrigin.ExternalInput);
            joist.MPHorizontal.AddLoad(pointLoad);
            ConcreteEntity beam = Concrete(portal, 0, 0, 240, 12, 0, 9.25f);
            ConcreteEntity[] piers =
            {
                Concrete(portal, 0, -2, 3.5f, 14, -8, 8), Concrete(portal, 118.25f, -2, 121.75f, 14, -8, 8), Concrete(portal, 236.5f, -2, 240, 14, -8, 8),
            };
            portal.Job.ConnectionManager.RecalculateAllConnections(portal);

            Manager(portal).AnalyzeJob(EngineeringCommand.Ribbon_DesignJob);

            // Not put on bearings, not analysed (no error of the run), its point load kept.
            Assert.Empty(joist.MPHorizontal.GetSupports());
            Assert.Empty(Errors(joist));
            Assert.Same(pointLoad, Assert.Single(joist.MPHorizontal.GetLoads()));
            // The beam's three bearings, one on each pier over the beam's width, which the run's
            // checks read (no loads through them: nothing of the job is analysed).
            List<IBearing> bearings = Bearings(portal).OrderBy(b => b.Location.X).ToList();
            Assert.Equal(piers, bearings.Select(b => b.SupporterEntity));
            Assert.All(bearings, b => Assert.Same(beam, b.SupportedEntity));
            Assert.Equal(new[] { 0f, 3.5f, 118.25f, 121.75f, 236.5f, 240f }, bearings.SelectMany(b => new[] { b.PolyThing.Min(p => p.X), b.PolyThing.Max(p => p.X) }).Select(x => (float)Math.Round(x, 3)));
            Assert.All(bearings, b => Assert.Equal(new[] { 0f, 12f, 0f }, new[] { b.PolyThing.Min(p => p.Y), b.PolyThing.Max(p => p.Y), b.WorldCentroid.Z }));
            Assert.All(bearings, b => Assert.Empty(b.GetBearingLoads()));
        }

        // A bearing is in its supporter's member axis where the member it carries lies across it,
        // not along it: the loading standard data of a member is made from those (part 134).
        [Fact]
        public void A_member_across_its_support_bears_in_the_supports_member_axis_one_along_it_does_not()
        {
            IJobPortalEx portal = NewJob("Axis");
            ConcreteEntity wall = Concrete(portal, 0, 0, 240, 8, -8, 8);
            ConcreteEntity across = Concrete(portal, 100, -20, 112, 40, 0, 6);
            ConcreteEntity along = Concrete(portal, 10, 2, 60, 6, 0, 6);
            portal.Job.ConnectionManager.RecalculateAllConnections(portal);

            BearingsCollection bearings = Bearings(portal);
            Assert.Equal(2, bearings.Count);
            IBearing inAxis = Assert.Single(bearings.Filter(BearingFilter.BearingsForIStructParentIBearingChildInMemberAxis, wall));
            Assert.Same(across, inAxis.ISupported);
            Assert.True(bearings.Single(b => b.ISupported == along).Parallel);
            Assert.Equal(new[] { 106f, 4f }, new[] { inAxis.Location.X, inAxis.Location.Y }.Select(x => (float)Math.Round(x, 3)));
        }

        // A member without its material (its heights can't be read) stops none of the
        // job's other connections: the concrete beam still bears on its pier.
        [Fact]
        public void A_member_without_a_material_leaves_the_jobs_other_connections_to_be_found()
        {
            IJobPortalEx portal = NewJob("NoMaterial");
            portal.Job.CurrentLevel.AddEntity(new NonModeledFloorJoist(new NonModeledFloorJoistProperties { Label = "EPM2", HorizontalLength = 240, MemberLength = 240, Plies = 1 }));
            ConcreteEntity beam = Concrete(portal, 0, 0, 240, 12, 0, 9.25f);
            ConcreteEntity pier = Concrete(portal, 0, -2, 3.5f, 14, -8, 8);
            portal.Job.ConnectionManager.RecalculateAllConnections(portal);

            IBearing bearing = Assert.Single(Bearings(portal));
            Assert.Same(beam, bearing.SupportedEntity);
            Assert.Same(pier, bearing.SupporterEntity);
        }
    }
}
