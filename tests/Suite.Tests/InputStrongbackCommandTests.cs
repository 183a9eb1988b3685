using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.Remoting;
using LormeNix.Analogs;
using LormeNix.Defaults.Interfaces.Desinfo;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Commands;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussDesignEngine.Commands;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 324's strongback input (InputStrongbackCommand), run as the program runs the truss design
    /// manager's command in a truss elevation: a click adds a user strongback to the truss's
    /// vibration options, on the chord whose height is nearer, through the design engine the program
    /// handed over (which has no floor strongback design to run).
    /// </summary>
    public class InputStrongbackCommandTests : TrussElevationCommandTestBase
    {
        internal static readonly Guid InputStrongback = new Guid("6A0F3E52-4C1B-4C7E-9E3B-2B6D8F1C7A40");

        // The user strongbacks the truss's vibration options were given, and their mode.
        private readonly List<Tuple<float, CommonStrongBackLocation>> added = new List<Tuple<float, CommonStrongBackLocation>>();

        private readonly List<object> modes = new List<object>();

        public InputStrongbackCommandTests() : base(nameof(InputStrongbackCommandTests))
        {
        }

        static IChord2 Chord(float y0, float y1) => TrussOnlyImporterTests.Stub<IChord2>.Of(new Dictionary<string, object>
        {
            ["StartJoint"] = TrussOnlyImporterTests.Stub<IJoint2>.Of(new Dictionary<string, object> { ["Point"] = new Point2D(0, y0) }),
            ["EndJoint"] = TrussOnlyImporterTests.Stub<IJoint2>.Of(new Dictionary<string, object> { ["Point"] = new Point2D(240, y1) }),
        });

        // A floor truss 16 in deep (its chords at 0 and 16 in, suite units), with its vibration options.
        IDesignTruss Design()
        {
            IStrongBack strongBack = TrussOnlyImporterTests.Stub<IStrongBack>.Of(new Dictionary<string, object>
            {
                ["set_CommonStrongBackLocation"] = (Func<object[], object>)(args => { modes.Add(args[0]); return null; }),
                ["AddStrongBackUser"] = (Func<object[], object>)(args => { added.Add(Tuple.Create((float)args[0], (CommonStrongBackLocation)args[1])); return null; }),
            });
            return TrussOnlyImporterTests.Stub<IDesignTruss>.Of(new Dictionary<string, object>
            {
                ["Name"] = "F1",
                ["ID"] = Guid.NewGuid(),
                ["Defaults"] = TrussOnlyImporterTests.Stub<ITrussDefaults>.Of(new Dictionary<string, object>
                {
                    ["VibrationOptions"] = TrussOnlyImporterTests.Stub<IVibrationOptions>.Of(new Dictionary<string, object> { ["IStrongBack"] = strongBack }),
                }),
                ["AnalogModel"] = TrussOnlyImporterTests.Stub<IAnalogModel>.Of(new Dictionary<string, object> { ["Chords"] = new[] { Chord(0, 0), Chord(16, 16) } }),
            });
        }

        IViewRouterEx Elevation(out TrussDesignITruss truss)
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, "Floor.job"), "UI", JobApplicationStyle.FramedEngineering));
            IJobPortalEx portal = viewRouter.JobPortal;
            truss = new TrussDesignITruss(Design());
            portal.Job.CurrentLevel.AddEntity(truss);
            var elevation = (IViewRouterEx)portal.NewViewRouter(truss);
            elevation.Subscribe(null, ViewType.Elevation);
            elevation.Activate();
            return elevation;
        }

        // The program runs the command in the elevation, then hands it a click (suite units on the
        // truss); the steps shown are returned.
        static List<CommandStep> RunAndClick(IAppPortal app, IViewRouterEx elevation, float x, float y, bool right = false)
        {
            Assert.True(app.TryGetCommandFromGuid(InputStrongback, elevation, out Command command));
            var steps = new List<CommandStep>();
            CommandStepCompleteDelegate shown = (router, step) => steps.Add(step);
            app.CommandStepComplete += shown;
            try
            {
                app.DoCommand(command, elevation);
                Units units = UnitsFactory.DefaultInstance;
                var input = new UserInput { LeftButtonDown = !right, RightButtonDown = right, Point = new FPoint(units.DistanceFromSuite(x), units.DistanceFromSuite(y)) };
                app.ProcessMouseButton(ref input, elevation);
            }
            finally
            {
                app.CommandStepComplete -= shown;
            }
            return steps;
        }

        [Fact]
        public void A_click_adds_a_user_strongback_on_the_nearer_chord_through_the_programs_engine_and_a_right_click_ends_the_command()
        {
            IViewRouterEx elevation = Elevation(out _);
            IAppPortal app = services.UIServices.AppPortal;

            List<CommandStep> steps = RunAndClick(app, elevation, 48, 12);

            Assert.Equal(CommandStep.CommandStatus.NeedsUserInput, steps[0].CommandCurrentStatus);
            Assert.False(string.IsNullOrEmpty(steps[0].Prompt));
            Assert.True(steps.Last().CycleCommand);
            Assert.Equal(CommandStep.CommandStatus.Completed, steps.Last().CommandCurrentStatus);
            Assert.Equal(48f, Assert.Single(added).Item1, 3);
            Assert.Equal(CommonStrongBackLocation.TopChord, added[0].Item2);
            Assert.Equal(new object[] { CommonStrongbackLocEnum.STBK_AT_USER_LOCATIONS }, modes);
            // The program's engine (the design engine's stand-in) has no floor strongback design to run.
            Assert.Null(TrussDesignEngineUtility.Engine.GetCommand<CreateFloorStrongBackCommand>(TrussDesignEngineCommandIdentifier.CreateFloorStrongBack));

            // The next one, 3 in above the bottom chord, goes on the bottom chord.
            RunAndClick(app, elevation, 100, 3);
            Assert.Equal(100f, added.Last().Item1, 3);
            Assert.Equal(CommonStrongBackLocation.BottomChord, added.Last().Item2);

            steps = RunAndClick(app, elevation, 90, 12, right: true);
            Assert.Equal(CommandStep.CommandStatus.Completed, steps.Last().CommandCurrentStatus);
            Assert.False(steps.Last().CycleCommand);
            Assert.Equal(2, added.Count);
        }
    }

    /// <summary>
    /// A test of a truss design manager's command, run in a job of the program's services (standalone
    /// engineering: no server), with the design engine the program handed over when it made them.
    /// </summary>
    public abstract class TrussElevationCommandTestBase : IDisposable
    {
        protected readonly string folder;

        protected readonly IServices services;

        private readonly bool standalone = ApplicationSettings.IsStandaloneEngineering;

        private readonly bool viewerApplication = ApplicationSettings.IsViewerApplication;

        // The services made as the program's start makes them, as the viewer when asked.
        protected TrussElevationCommandTestBase(string name, bool viewer = false)
        {
            ApplicationSettings.IsViewerApplication = viewer;
            folder = Path.Combine(Path.GetTempPath(), name, Guid.NewGuid().ToString("N"));
            ApplicationSettings.IsStandaloneEngineering = true;
            Directory.CreateDirectory(folder);
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
        }

        public void Dispose()
        {
            services.ShutDown();
            ApplicationSettings.IsViewerApplication = viewerApplication;
            ApplicationSettings.IsStandaloneEngineering = standalone;
            Directory.Delete(folder, true);
        }
    }
}
