using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.DataAccess;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using Xunit;

namespace Suite.Tests
{
    // Part 097 (LormeNix.Reporting.Services.DeliveryService): which delivery definition a
    // scheme's report is delivered by, and the delivery queue kept on disk.
    public sealed class ReportDeliveryTests
    {
        private static DeliveryDefinition Definition(TargetType target, string fileName = null)
        {
            return new DeliveryDefinition { TargetType = target, FileName = fileName };
        }

        // Job: a report's own definition, or the scheme's when the report's target is Inherit.
        [Fact]
        public void AReportIsDeliveredByItsOwnDefinitionOrTheSchemesWhenItInherits()
        {
            var scheme = new OutputScheme { DeliveryDefinition = Definition(TargetType.EmailAttach) };
            var report = new OutputReport { DeliveryDefinition = Definition(TargetType.File, "own") };

            DeliveryDefinition resolved = DeliveryHelper.GetRuntimeDeliveryDefinition(scheme, report, out bool wasInherited);
            Assert.Same(report.DeliveryDefinition, resolved);
            Assert.False(wasInherited);

            report.DeliveryDefinition = Definition(TargetType.Inherit);
            resolved = DeliveryHelper.GetRuntimeDeliveryDefinition(scheme, report, out wasInherited);
            Assert.Same(scheme.DeliveryDefinition, resolved);
            Assert.True(wasInherited);
        }

        // Overrides win on both levels; a report with no definition inherits as well.
        [Fact]
        public void AnOverriddenDefinitionWinsOnTheReportAndOnTheScheme()
        {
            var scheme = new OutputScheme { DeliveryDefinition = Definition(TargetType.Printer) };
            var report = new OutputReport { DeliveryDefinition = Definition(TargetType.Printer) };
            report.ReplaceOverriddenDeliveryDefinition(Definition(TargetType.File, "override"));

            Assert.Equal("override", DeliveryHelper.GetRuntimeDeliveryDefinition(scheme, report, out bool wasInherited).FileName);
            Assert.False(wasInherited);

            var bare = new OutputReport();
            scheme.InitializeOverridenDeliveryDefinition();
            scheme.OverriddenDeliveryDefinition.FileName = "scheme override";
            Assert.Equal("scheme override", DeliveryHelper.GetRuntimeDeliveryDefinition(scheme, bare, out wasInherited).FileName);
            Assert.True(wasInherited);
        }

        // A program of its own: it joins the reporting factories as the service's start does,
        // queues a deferred job for a single report and reads the saved queue back with a new queue.
        public sealed class QueueProgram : MarshalByRefObject
        {
            public string[] SaveAndReload()
            {
                DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new ReportingDACFactory() });
                BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingBCFactory() });
                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingManagerBCFactory() });

                var scheme = new OutputScheme { Name = "Wrapped report", DeliveryDefinition = new DeliveryDefinition { TargetType = TargetType.File, FileName = "out" } };
                var report = new OutputReport { ReportDefinitionId = Guid.NewGuid(), Sequence = 1, DeliveryDefinition = new DeliveryDefinition { TargetType = TargetType.Inherit } };
                scheme.GetEditableOutputReports().Add(report);
                var instructions = new ReadOnlyCollection<BaseInstruction>(new BaseInstruction[] { new ReportInstruction(report.Id, null) });
                var job = new DeliveryJob(scheme, new Context(string.Empty), instructions, Guid.Empty, new ClientEnvironment(Guid.NewGuid(), "seat", false));
                // A deferred job (its files wait for their client) keeps its saved scheme on reload;
                // any other has its reports' definitions read again from the database.
                job.DeferDelivery = true;

                var queue = new DeliveryJobQueue();
                queue.Clear();
                queue.Add(job);
                var reloaded = new DeliveryJobQueue();
                string[] result = { reloaded.Count.ToString(), reloaded.Jobs.Single().Id.ToString(), job.Id.ToString(), reloaded.Jobs.Single().Scheme.Name };
                reloaded.Clear();
                return result;
            }
        }

        // Job: the delivery queue is saved as its jobs change, and a new queue reads the saved
        // jobs back.
        [Fact]
        public void ANewQueueReadsTheSavedJobsBack()
        {
            AppDomain domain = AppDomain.CreateDomain("delivery queue", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            var program = (QueueProgram)domain.CreateInstanceAndUnwrap(typeof(QueueProgram).Assembly.FullName, typeof(QueueProgram).FullName);
            string[] result = program.SaveAndReload();

            Assert.Equal(new[] { "1", result[2], result[2], "Wrapped report" }, result);
        }

        // A program of its own: the service's host, as the background service starts it inside a
        // WPF application, on a loopback net.tcp address with the part's own binding.
        public sealed class HostProgram : MarshalByRefObject
        {
            public string Host(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new ReportingDACFactory() });
                BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingBCFactory() });
                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingManagerBCFactory() });
                new System.Windows.Application();
                var address = new Uri("net.tcp://127.0.0.1:1/DeliveryService");
                try
                {
                    var host = new ServiceHost(new DeliveryService(), address);
                    host.AddServiceEndpoint(typeof(IDeliveryService), WcfConfigurationHelper.ConfigureServiceNetTcpBinding(), address);
                    return "hosted";
                }
                catch (Exception error)
                {
                    var chain = new List<string>();
                    for (Exception e = error; e != null; e = e.InnerException)
                        chain.Add(e.GetType().Name);
                    return string.Join(" < ", chain) + " at " + error.InnerException.StackTrace.Contains("ReportingSettingsDAC.GetByTargetAndOwnerIds");
                }
            }
        }

        // Job: hosting the service. Its start reads the custom report items' settings from the
        // database (ReportingSettingsDAC.GetByTargetAndOwnerIds) before it hooks the session's end
        // and before a client can add, list or delete a job: with no server it stops there.
        [Fact]
        public void TheServiceStartStopsAtTheCustomReportItemSettingsWithoutAServer()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxdelivery-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            AppDomain domain = AppDomain.CreateDomain("delivery service", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (HostProgram)domain.CreateInstanceAndUnwrap(typeof(HostProgram).Assembly.FullName, typeof(HostProgram).FullName);
                Assert.Equal("ServiceException < DatabaseNotFoundException < SqlException at True", program.Host(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
