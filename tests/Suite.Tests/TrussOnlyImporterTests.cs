using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Daldaren;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.Shared;
using LormeNix.ModeledTruss;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The truss model file importer (part 295) as the service manager's registry finds it in
    /// Addins: its import command's file prompt, and the truss an opened file shows. Reading the
    /// file goes through the job file reader-writer (part 296), whose save of a truss file (part
    /// 294) fails here and reports through a message box, so no round trip is run.
    /// </summary>
    public class TrussOnlyImporterTests
    {
        /// <summary>
        /// An object of the interfaces T and any other it is cast to, whose members answer from the
        /// given values (a Func is called with the arguments).
        /// </summary>
        sealed class Stub<T> : RealProxy, IRemotingTypeInfo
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
    }
}
