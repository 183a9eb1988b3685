using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

        // The job's connection manager, which no part holds: the named values, and the names of the
        // members read.
        // A wall on the ground.
        static IStructural Wall(string name, List<string> read = null) => EngineeringProcessTests.Fake<IStructural>.Of(new Dictionary<string, object> { ["Earthed"] = true, ["EntityName"] = name }, read);

        // A bearing of the member on its supporter, over the member's length from begin to end
        // (inches along it), as the job's connection manager hands it out.
        static IBearing Bearing(IStructural member, IStructural supporter, float begin, float end, List<string> read = null)
            => EngineeringProcessTests.Fake<IBearing>.Of(new Dictionary<string, object>
            {
                ["SupportedEntity"] = member,
                ["SupporterEntity"] = supporter,
                ["ISupported"] = member,
                ["ISupporter"] = supporter,
                ["Parallel"] = false,
                ["PolyThing"] = new[] { new Point3D(begin, 0, 0), new Point3D(end, 0, 0) },
                ["GetBearingLoads"] = new List<IBearingLoad>(),
                ["ClearBearingLoads"] = null,
            }, read);

        // A new job of the program's job engine, with its connection manager, and the load transfer
        // check by test load switched on in the job's structure check settings, as their grid keeps an edit.
        private IJobPortalEx NewJob(string name)
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, name), "UI", JobApplicationStyle.FramedEngineering));
            IJobPortalEx portal = viewRouter.JobPortal;
            var job = (JobBase)portal.Job;
            var all = new BearingsCollection();
            job.ConnectionManager = EngineeringProcessTests.Fake<IConnectionManager>.Of(new Dictionary<string, object> { ["GetAllBearings"] = all });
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
        // of its loads and analysis, and goes on to the load transfer check over the job's bearings.
        [Fact]
        public void A_passive_floor_joist_is_left_out_of_the_analysis_whose_load_transfer_check_reads_the_jobs_bearings()
        {
            var wallReads = new List<string>();
            IJobPortalEx portal = NewJob("Joist");
            NonModeledFloorJoist joist = Joist(portal, "EPM1");
            var pointLoad = new DistLoad(-800, -800, new Point3D(60, 0, 0), new Point3D(60, 0, 0), LoadCaseComponent.Dead, LoadOrigin.ExternalInput);
            joist.MPHorizontal.AddLoad(pointLoad);
            Bearings(portal).AddRange(new[]
            {
                Bearing(joist, Wall("W1", wallReads), 0, 3.5f), Bearing(joist, Wall("W2", wallReads), 118.25f, 121.75f),
                Bearing(joist, Wall("W3", wallReads), 236.5f, 240),
            });

            Manager(portal).AnalyzeJob(EngineeringCommand.Ribbon_DesignJob);

            // Not put on its bearings, not analysed (no error of the run), its point load kept.
            Assert.Empty(joist.MPHorizontal.GetSupports());
            Assert.Empty(Errors(joist));
            Assert.Same(pointLoad, Assert.Single(joist.MPHorizontal.GetLoads()));
            // The load transfer check by test load, switched on in the job's engineering setup, ran: it
            // asked each bearing's wall whether it stands on the ground (their loads out count; no load
            // in, no report).
            Assert.Equal(new[] { "Earthed", "Earthed", "Earthed" }, wallReads);
        }
    }
}
