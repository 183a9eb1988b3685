using System.Collections.Generic;
using System.IO;
using Daldaren;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Xunit;
using static Suite.Tests.EngineeringProcessTests;

namespace Suite.Tests
{
    /// <summary>
    /// The truss file exporter (part 294) as the service manager's registry finds it in Addins.
    /// </summary>
    public class TrussFileExporterTests
    {
        static IJobPortalEx Portal(bool trussOnly, string path) => Fake<IJobPortalEx>.Of(new Dictionary<string, object>
        {
            ["Job"] = Fake<IJob>.Of(new Dictionary<string, object> { ["IsOpenedAsTrussOnlyJob"] = trussOnly, ["FullPath"] = path }),
        });

        [Fact]
        public void TheRegistryGivesTheTrussExporterForATmdlFile()
        {
            IFileExporter exporter = ServicesFactory.InteropServices.FileExporters.FindExporterForFile("x.tmdl");
            Assert.Equal("LormeNix.FileExporters.TrussOnlyExporter", exporter.GetType().FullName);
            Assert.Null(ServicesFactory.InteropServices.FileExporters.FindExporterForFile("x.abc"));
        }

        [Fact]
        public void OnlyATrussOnlyJobIsSavedToItsTrussFile()
        {
            var exporter = (IExporterSupersedesSave)ServicesFactory.InteropServices.FileExporters.FindExporterForFile("x.TMDL");
            Assert.True(exporter.CanHandleJob(Portal(true, "/jobs/a.job"), out string fileName));
            Assert.Equal(Path.Combine("/jobs", "a.tmdl"), fileName);
            Assert.True(exporter.CanHandleJob(Portal(true, "/jobs/b.tmdl"), out fileName));
            Assert.Equal("/jobs/b.tmdl", fileName);
            Assert.False(exporter.CanHandleJob(Portal(false, "/jobs/a.job"), out fileName));
            Assert.Equal("", fileName);
        }
    }
}
