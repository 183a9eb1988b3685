using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Remoting;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 215's truss design drawing utility as a truss's elevation draws it (part 204's truss
    /// header calls it): the truss information beside the truss, in the job's design information
    /// label settings.
    /// </summary>
    public class TrussDesignOverlayTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "TrussDesignOverlayTests", Guid.NewGuid().ToString("N"));

        private readonly IServices services;

        private readonly bool standalone = ApplicationSettings.IsStandaloneEngineering;

        public TrussDesignOverlayTests()
        {
            ApplicationSettings.IsStandaloneEngineering = true;
            Directory.CreateDirectory(folder);
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
        }

        public void Dispose()
        {
            services.ShutDown();
            ApplicationSettings.IsStandaloneEngineering = standalone;
            Directory.Delete(folder, true);
        }

        static IMemberMaterial Material(string name, float width)
            => TrussOnlyImporterTests.Stub<IMemberMaterial>.Of(new Dictionary<string, object> { ["Name"] = name, ["Width"] = width });

        [Fact]
        public void A_trusss_elevation_lists_its_member_materials_right_of_it_and_warns_of_lumber_of_another_thickness()
        {
            IMemberMaterial spf = Material("2x4 SPF #2", 1.5f), lvl = Material("1.75x11 LVL", 1.75f);
            ITrussMember[] members = new[] { spf, spf, lvl }.Select(m => TrussOnlyImporterTests.Stub<ITrussMember>.Of(new Dictionary<string, object> { ["Material"] = m })).ToArray();
            var pieces = TrussOnlyImporterTests.Stub<ITrussPieces>.Of(new Dictionary<string, object>
            {
                ["Members"] = TrussOnlyImporterTests.Stub<IMemberPieces>.Of(new Dictionary<string, object> { ["AllPieces"] = members }),
            });
            // A truss not yet analysed: no design values, its truss information only.
            var design = TrussOnlyImporterTests.Stub<IDesignTruss>.Of(new Dictionary<string, object> { ["Name"] = "A1", ["ID"] = Guid.NewGuid(), ["Pieces"] = pieces });
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, "Overlay.job"), "UI", JobApplicationStyle.FramedEngineering));
            var truss = new TrussDesignITruss(design) { ProfileExtents = new FRect(0, 40, 120, 0) };
            viewRouter.JobPortal.Job.CurrentLevel.AddEntity(truss);

            var gp = new GroupPrimitive(truss.ID);
            TrussDesignDrawingUtility.DrawElevationDesignOverlays(gp, truss, design);

            MultiLineTextString info = Assert.Single(gp.Primitives.OfType<MultiLineTextString>());
            Assert.Equal(new[] { "2x4 SPF #2", "1.75x11 LVL", Strings.Text(Strings.ID.InconsistentMemberThicknesses) + ": 1.75x11 LVL" },
                         info.TextStrings.Select(t => t.Text));
            // Beside the truss, from its top down (no max height lines to clear).
            Assert.Equal(120f, info.TextStrings[0].Location.X);
            Assert.True(info.TextStrings[0].Location.Y <= 40f - Units.TolSixInchToInternal + 0.001f);
            Assert.True(info.TextStrings[2].Location.Y < info.TextStrings[1].Location.Y);
        }
    }
}
