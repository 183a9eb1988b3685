using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Daldaren;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.Shared;
using Daldaren.Shared.Remoting;
using Daldaren.SuiteHelpers;
using ICSharpCode.SharpZipLib.Zip;
using LormeNix.ModeledTruss;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using ITruss = LormeNix.TrussBase.ITruss;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The truss model file importer (part 295) as the service manager's registry finds it in
    /// Addins: its import command's file prompt, the truss an opened file shows, and a truss file
    /// that the truss file exporter (part 294) saved through the job file reader-writer (part 296)
    /// read back. A file that can't be read shows a message box, which blocks here: the bad file's
    /// test stops at the reads below it.
    /// </summary>
    public class TrussOnlyImporterTests
    {
        /// <summary>
        /// An object of the interfaces T and any other it is cast to, whose members answer from the
        /// given values (a Func is called with the arguments).
        /// </summary>
        internal sealed class Stub<T> : RealProxy, IRemotingTypeInfo
        {
            readonly Dictionary<string, object> values;
            Stub(Dictionary<string, object> values) : base(typeof(T)) { this.values = values; }

            public static T Of(Dictionary<string, object> values) => (T)new Stub<T>(values).GetTransparentProxy();

            public string TypeName { get; set; } = typeof(T).FullName;

            public bool CanCastTo(Type fromType, object o) => fromType.IsInterface;

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                string name = method.Name.Replace("get_", "");
                object result = method.Name == "Equals" ? ReferenceEquals(call.Args[0], GetTransparentProxy())
                    : method.DeclaringType == typeof(object) ? method.Invoke(this, call.Args)
                    : values.TryGetValue(name, out object value) ? (value is Func<object[], object> f ? f(call.Args) : value)
                    : null;
                return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
        }

        static IJob Job(Dictionary<string, object> values) => Stub<IJob>.Of(values);

        static IStandaloneFileImporter Importer()
            => (IStandaloneFileImporter)ServicesFactory.InteropServices.FileImporters.FindImporterForFile("a.TMDL");

        static TrussDesignITruss Truss(string name)
            => new TrussDesignITruss(Stub<IDesignTruss>.Of(new Dictionary<string, object> { ["Name"] = name, ["ID"] = Guid.NewGuid() }));

        [Fact]
        public void ATrussExportedToATmdlFileIsImportedBackWithTheSameTruss()
        {
            // The program's start makes its services and hands over its design engine, which reads
            // and writes no truss file: the trusses go through the job file reader-writer's own.
            ModelPersistenceStructureTests.CreateReaderWriter();
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            IServices services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
            var loaded = new List<ITrussList>();
            var trusses = new TrussList();
            IJobPortalEx source = Stub<IJobPortalEx>.Of(new Dictionary<string, object>
            {
                ["Job"] = Job(new Dictionary<string, object> { ["FullPath"] = "/jobs/house.job", ["GetEnumerator"] = Enumerable.Empty<IEntity>().GetEnumerator() }),
                ["GetTrussData"] = trusses,
                ["GetBCCSectionData"] = BccMmdlData.CreateInstance(),
            });
            var managers = new EntityManagers(null);
            managers.Registered.Add(Stub<IEntityManager>.Of(new Dictionary<string, object>
            {
                ["LoadTrussesIntoModel"] = (Func<object[], object>)(args => { loaded.Add((ITrussList)args[0]); return null; }),
            }));
            IJobPortalEx target = Stub<IJobPortalEx>.Of(new Dictionary<string, object>
            {
                ["Job"] = Job(new Dictionary<string, object> { ["ContainerId"] = Guid.NewGuid(), ["AllModeledTrusses"] = Enumerable.Empty<IModeledTruss>() }),
                ["Managers"] = managers,
            });
            IFileExporter exporter = ServicesFactory.InteropServices.FileExporters.FindExporterForFile("x.tmdl");
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tmdl");
            try
            {
                // A second export to the same file (the truss-only job's save) replaces its trusses.
                foreach (string name in new[] { "G01", "T02" })
                {
                    trusses.Clear();
                    // Made as the viewer makes it: its materials then don't come from the server's catalogue.
                    ApplicationSettings.IsViewerApplication = true;
                    trusses.Add(TrussReaderWriterTests.NewTruss(name));
                    ApplicationSettings.IsViewerApplication = false;
                    Assert.True(exporter.ExportFile(fileName, source));
                }

                Assert.True(Importer().ImportFile(fileName, target, null));

                ITruss imported = Assert.Single(Assert.Single(loaded));
                Assert.Equal(new object[] { trusses[0].ID, "T02" }, new object[] { imported.ID, imported.Name });
            }
            finally
            {
                ApplicationSettings.IsViewerApplication = false;
                services.ShutDown();
                File.Delete(fileName);
            }
        }

        [Fact]
        public void AFileThatIsNotAZippedJobHasNoDesignResultsAndItsZipReadFails()
        {
            ModelPersistenceStructureTests.CreateReaderWriter();
            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tmdl");
            File.WriteAllText(fileName, "not a zipped job");
            try
            {
                // The importer's first read finds no design results and says nothing.
                Assert.Null(ModelPersistence.PersistenceAPI.ReadTrussDesignsResults(fileName));
                // Its truss read opens the file's zip entries as a job's defaults are read, and shows
                // the failure in a message box (not run here); the defaults' read lets it through.
                Assert.Throws<ZipException>(() => ModelPersistence.PersistenceAPI.ReadDefaults(fileName));
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void TheImportCommandAsksForATmdlFileInTheJobsFolderAndImportsNothingOnACancel()
        {
            IJobPortalEx portal = Stub<IJobPortalEx>.Of(new Dictionary<string, object>
            {
                ["Job"] = Job(new Dictionary<string, object> { ["FullPath"] = "/jobs/house.job" }),
            });
            BaseCommand command = ((IFileImporterCommand)Importer()).GetExternalCommand(portal, 7, null);

            Assert.True(command.RouteCommand(ViewType.All));
            CommandStep step = command.GetNextCommandStep();
            Assert.Equal(CommandStep.MessageSettings.MessageForm.OpenFileMessage, step.UserMessage.Form);
            Assert.Equal("Truss Model File (*.tmdl)|*.tmdl", step.UserMessage.Filter);
            Assert.Equal("/jobs", step.UserMessage.InitialDirectory);

            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.Cancel;
            Assert.True(command.CommandStepUserResults(step));
            // No import follows a cancel: the command (which its manager ends) still asks for a file.
            Assert.Equal(CommandStep.MessageSettings.MessageForm.OpenFileMessage, command.GetNextCommandStep().UserMessage.Form);
        }

        [Fact]
        public void AnOpenedTrussFileShowsTheTrussNamedOnTheCommandLineElseTheFirstByName()
        {
            var container = new DescriptiveContainer();
            container.EngineeredTrusses.AddRange(new[] { Truss("T10"), Truss("t2"), Truss("G1") });
            var entities = new EntityCollection { container };
            var libraryState = new LibraryJobState();
            var shown = new List<object>();
            IViewRouterEx view = Stub<IViewRouterEx>.Of(new Dictionary<string, object>
            {
                ["ViewType"] = ViewType.Elevation,
                ["JobPortal"] = Stub<IJobPortalEx>.Of(new Dictionary<string, object>
                {
                    ["Job"] = Job(new Dictionary<string, object> { ["Entities"] = entities, ["LibraryJobState"] = libraryState }),
                }),
                ["UpdateViewedEntity"] = (Func<object[], object>)(args => { shown.Add(args[0]); return null; }),
            });

            Importer().UpdateViewAfterOpen(view, new Dictionary<string, string> { ["-trussName"] = "T2", ["-trussLib"] = "" });
            Importer().UpdateViewAfterOpen(view, new Dictionary<string, string> { ["-trussID"] = "not a guid" });

            Assert.Equal(new object[] { container.EngineeredTrusses[1], container.EngineeredTrusses[2] }, shown);
            Assert.True(libraryState.IsLibraryTrussJob);
        }

        [Fact]
        public void ATrussIdThatIsNoGuidGivenWithATrussNameShowsTheNamedTruss()
        {
            var container = new DescriptiveContainer();
            container.EngineeredTrusses.AddRange(new[] { Truss("T10"), Truss("G1") });
            var shown = new List<object>();
            IViewRouterEx view = Stub<IViewRouterEx>.Of(new Dictionary<string, object>
            {
                ["ViewType"] = ViewType.Elevation,
                ["JobPortal"] = Stub<IJobPortalEx>.Of(new Dictionary<string, object>
                {
                    ["Job"] = Job(new Dictionary<string, object> { ["Entities"] = new EntityCollection { container } }),
                    ["Managers"] = new EntityManagers(null),
                }),
                ["UpdateViewedEntity"] = (Func<object[], object>)(args => { shown.Add(args[0]); return null; }),
            });

            Importer().UpdateViewAfterOpen(view, new Dictionary<string, string> { ["-trussID"] = "not a guid", ["-trussName"] = "g1" });

            Assert.Equal(new object[] { container.EngineeredTrusses[1] }, shown);
        }
    }
}
