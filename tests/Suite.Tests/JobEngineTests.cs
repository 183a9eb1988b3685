extern alias concrete;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Geometry;
using Daldaren.Exceptions;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.UI;
using Daldaren.Utilities;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.LormeNixRecoverableException;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using MacroHelpers.MacroSteps;
using MacroHelpers.UserTest;
using MacroHelpers.Validation;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 324's job engine: jobs made, saved, opened and closed through the services
    /// that UI.exe gets from ServiceManager.dll, their portals, managers and views.
    /// </summary>
    public class JobEngineTests : JobServicesTests
    {
        private const string AppID = "UI";

        private string JobFile(string name)
        {
            return Path.Combine(folder, name);
        }

        private IJobPortalEx NewJob(string name)
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(JobFile(name), AppID, JobApplicationStyle.FramedEngineering));
            return viewRouter.JobPortal;
        }

        // A concrete pad on the job's current level, as the concrete manager's input makes one.
        private static ConcreteEntity AddPad(IJobPortalEx portal, float width, float length, float elevation)
        {
            var pad = new ConcreteEntity
            {
                PlanPolygon = new PolygonN(new FPoint(0, 0), new FPoint(width, 0), new FPoint(width, length), new FPoint(0, length)),
                Properties = new ConcreteProperties { Depth = 4f, Elevation = elevation }
            };
            portal.Job.CurrentLevel.AddEntity(pad);
            portal.Job.EntityChanged(pad);
            return pad;
        }

        [Fact]
        public void ANewJobWithAPadSavedAsClosedAndOpenedAgainHoldsThePad()
        {
            IJobPortalEx portal = NewJob("House A.job");
            Assert.Equal("House A.job", portal.Name);
            Assert.Equal(JobApplicationStyle.FramedEngineering, portal.Job.JobStyle);
            AddPad(portal, 48, 30, -6);

            string file = JobFile("House A.job");
            services.SaveJobAs(portal, file);
            Assert.True(File.Exists(file));
            services.CloseJob(AppID, file);

            var opened = (IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions());
            Assert.NotSame(portal, opened.JobPortal);
            Assert.Equal(file, opened.FullName);
            ConcreteEntity pad = opened.JobPortal.Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<ConcreteEntity>().Single();
            Assert.Equal(-6f, pad.Properties.Elevation);
            Assert.Equal(new[] { 0f, 48f }, new[] { pad.PlanPolygon.Points.Min(p => p.X), pad.PlanPolygon.Points.Max(p => p.X) });
            Assert.Equal(new[] { 0f, 30f }, new[] { pad.PlanPolygon.Points.Min(p => p.Y), pad.PlanPolygon.Points.Max(p => p.Y) });
            // The first view shows the level that holds the pad.
            Assert.Same(pad.ContainingLevel, opened.ViewedEntity);
        }

        [Fact]
        public void ASavedJobOpenedAgainIsShownInThePlanViewTheMainWindowOpensForIt()
        {
            IJobPortalEx portal = NewJob("House F.job");
            IEntity pad = AddPad(portal, 48, 30, -6);
            string file = JobFile("House F.job");
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);

            // The main window as the start makes it (behind the licence), then the file command's open.
            WithMainWindow(frame =>
            {
                var opened = (IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions());
                BaseView view = frame.OpenViewsIntoJob(opened);

                Assert.IsType<Planview>(view);
                Assert.Same(opened, view.ViewRouter);
                Assert.True(opened.IsSubscribed);
                IEntity shown = opened.JobPortal.Job.FindChildEntity(pad.ID, true);
                Assert.Same(shown.ContainingLevel, view.ViewRouter.ViewedEntity);
            });
        }

        // File > Save As with the ETP type, through the services' exporters: a new job with two pads,
        // shown in its plan view in the main window, is written as the job's model (part 205), a page
        // between the header and the trailer.
        [Fact]
        public void AnEtpExportOfTheNewJobsPlanViewWritesThePadsPage()
        {
            var plan = (IViewRouterEx)services.NewJob(new NewJobOptions(JobFile("House P.job"), AppID, JobApplicationStyle.FramedEngineering));
            AddPad(plan.JobPortal, 48, 30, -6);
            AddPad(plan.JobPortal, 24, 12, -2);
            // Saved, so that the window closes without asking.
            Assert.True(plan.JobPortal.SaveJobAs(JobFile("House P.job"), new SaveJobOptions()));
            string file = JobFile("House P.etp");
            WithMainWindow(frame =>
            {
                frame.OpenViewsIntoJob(plan);
                plan.Activate();
                // The window idles: the plan view takes its switches, and its checker their mask.
                typeof(MainFrame).GetMethod("ApplicationIdle", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(frame, null);
                Assert.True(services.SaveJobAsInteropFormat(plan.JobPortal, file));
            });

            byte[] data = File.ReadAllBytes(file);
            Assert.Equal(new[] { 1100, 5, 850, 1100, 500 }, new[] { 0, 1, 2, 3, 12 }.Select(i => StructureFileExportersTests.Int(data, i)));
            // The page opens with a face's pen and its first line, and holds both pads' corners
            // (48 x 30 and 24 x 12, at 250 to the unit).
            Assert.Equal(new[] { 7, 1 }, new[] { 13, 15 }.Select(i => StructureFileExportersTests.Int(data, i)));
            float[] page = Enumerable.Range(13, data.Length / 4 - 18).Select(i => BitConverter.ToSingle(data, 4 * i)).ToArray();
            Assert.All(new[] { 12000f, 7500f, 6000f, 3000f }, corner => Assert.Contains(corner, page));
            Assert.Equal(new[] { 501, 0, 1810 }, new[] { 5, 4, 3 }.Select(i => StructureFileExportersTests.Int(data, data.Length / 4 - i)));
        }

        // The job tree's hover info, as the tree asks the view router: the pad's own name and
        // properties.
        [Fact]
        public void TheHoverInfoOfAPadGivesItsNameAndProperties()
        {
            var plan = (IViewRouterEx)services.NewJob(new NewJobOptions(JobFile("House S.job"), AppID, JobApplicationStyle.FramedEngineering));
            ConcreteEntity pad = AddPad(plan.JobPortal, 48, 30, -6);

            EntityInfo info = plan.GetEntityInfo(pad.ID);
            Assert.Equal(pad.ID, info.EntityID);
            Assert.Equal(pad.EntityName, info.Name);
            Assert.False(string.IsNullOrEmpty(info.Properties));
        }

        // The services keep one ETP exporter: an export that can't make its file, after one that
        // wrote its own, gives false.
        [Fact]
        public void AnEtpExportThatCannotMakeItsFileAfterOneThatDidGivesFalse()
        {
            IJobPortalEx portal = NewJob("House Q.job");
            services.SaveJobAsInteropFormat(portal, JobFile("House Q.etp"));
            Assert.True(File.Exists(JobFile("House Q.etp")));

            Assert.False(services.SaveJobAsInteropFormat(portal, Path.Combine(folder, "gone", "House Q.etp")));
        }

        // A pad of a kind the program no longer has, as an older program saved it.
        [Serializable]
        private sealed class PadOfARemovedKind : ConcreteEntity, ISerializable
        {
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                GetObjectData(info, context);
                info.AssemblyName = "Entity, Version=10.0.0.0";
                info.FullTypeName = "Daldaren.Entity.OldCornerEntity";
            }
        }

        [Fact]
        public void AJobHoldingAnEntityOfARemovedKindOpensWithItsOtherEntities()
        {
            IJobPortalEx portal = NewJob("House R.job");
            AddPad(portal, 48, 30, -6);
            portal.Job.CurrentLevel.AddEntity(new PadOfARemovedKind
            {
                PlanPolygon = new PolygonN(new FPoint(0, 0), new FPoint(8, 0), new FPoint(8, 8), new FPoint(0, 8)),
                Properties = new ConcreteProperties { Depth = 4f, Elevation = 0f }
            });
            string file = JobFile("House R.job");
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);

            IJob opened = ((IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions())).JobPortal.Job;
            var pad = (ConcreteEntity)Assert.Single(opened.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true));
            Assert.Equal(-6f, pad.Properties.Elevation);
        }

        [Fact]
        public void TheSealsRunOpensTheJobAndItsTrussDesignManagerSealsItsTrussesUnderTheFilesPNumber()
        {
            IJobPortalEx portal = NewJob("House S.job");
            AddPad(portal, 48, 30, -6);
            string file = JobFile("House S.job");
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);
            string pnumberFile = JobFile("pnum.xml");
            File.WriteAllText(pnumberFile, "<Seal><PNumber>P-1234</PNumber><Country>US</Country></Seal>");
            string log = JobFile("seals.log");

            // Program.RunSeals past its database check and its truss integration licence check.
            Assert.True(services.JobExists(file));
            string userToken = Guid.NewGuid().ToString();
            IViewRouter viewRouter = services.OpenJob(userToken, file, new OpenJobOptions { OpenTrussesOnly = true, IsFailureDialogEnabled = false });
            IJobPortalEx jobPortal = viewRouter.JobPortalEx();
            var trussDesignManager = jobPortal.Managers.FindManager(typeof(ITrussDesignManager)) as ITrussDesignManager;
            Assert.NotNull(trussDesignManager);
            Assert.True(trussDesignManager.RunSeals(jobPortal, pnumberFile, log));
            Assert.Equal("Sealing 0 trusses under PNumber P-1234.", File.ReadAllText(FileWriter.GetPath(FileWriter.ContentType.Log, log)));
            services.CloseJob(userToken, file);
            Assert.Empty(((JobBase)jobPortal.Job).JobPortals);
        }

        // A seals run whose mapping file is cut short: its trusses are sealed under no
        // PNumber and its output takes the default scheme, so the run goes on and closes the job.
        [Fact]
        public void ASealsRunWhoseMappingFileIsCutShortSealsAndOutputsUnderTheDefaultScheme()
        {
            string file = JobFile("House T.job");
            Assert.True(NewJob("House T.job").SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);
            string pnumberFile = JobFile("pnum.xml");
            File.WriteAllText(pnumberFile, "<Seal><PNumber>P-12");

            // Program.RunSeals past its database check and its truss integration licence check.
            string userToken = Guid.NewGuid().ToString();
            IJobPortalEx jobPortal = services.OpenJob(userToken, file, new OpenJobOptions { OpenTrussesOnly = true, IsFailureDialogEnabled = false }).JobPortalEx();
            var trussDesignManager = (ITrussDesignManager)jobPortal.Managers.FindManager(typeof(ITrussDesignManager));
            Assert.True(trussDesignManager.RunSeals(jobPortal, pnumberFile, JobFile("seals.log")));
            Assert.Equal("ETP Report", typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program")
                .GetMethod("ParseXMLFileForReportScheme", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { pnumberFile }));
            services.CloseJob(userToken, file);
        }

        // The seals run's output (Program.LaunchSealOutput) gives the report engine a model service
        // of the sealed job's portal, which watches the job's file: a save of it under way lets the portal go.
        [Fact]
        public void TheSealsOutputGivesTheReportEngineTheSealedJobWhileItsFileStands()
        {
            IJobPortalEx portal = NewJob("House O.job");
            Assert.True(portal.SaveJobAs(JobFile("House O.job"), new SaveJobOptions()));
            File.WriteAllText(JobFile("~House O.job.tmp"), "");
            typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program").GetMethod("LaunchSealOutput", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { portal, null, "ETP Report", JobFile("seals.log") });
            Assert.True(OutputServiceBroker.TryFindService(out OfsModelService model));
            Assert.Same(portal, model.JobPortal);

            File.AppendAllText(JobFile("~House O.job.tmp"), "saving");
            for (int wait = 0; wait < 50 && model.JobPortal != null; wait++)
                System.Threading.Thread.Sleep(100);
            Assert.Null(model.JobPortal);
            OutputServiceBroker.UnregisterService(typeof(OfsModelService));
        }

        [Fact]
        public void AFileThatIsNoJobOpensToNothingAfterTheMessage()
        {
            string file = JobFile("notes.job");
            File.WriteAllText(file, "not a job");
            Assert.Null(services.OpenJob(AppID, file, new OpenJobOptions { IsFailureDialogEnabled = false }));

            string shown = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown = form.Text;
                        form.Close();
                    }
                };
                timer.Start();
                Assert.Null(services.OpenJob(AppID, file, new OpenJobOptions()));
            }
            Assert.Equal(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ERR_TITLE), shown);
        }

        [Fact]
        public void AnEditLeavesUnsavedChangesAndASaveClearsThem()
        {
            IJobPortalEx portal = NewJob("House B.job");
            Assert.False(portal.HasUnsavedChanges);

            ConcreteEntity pad = AddPad(portal, 10, 10, 0);
            Assert.True(portal.HasUnsavedChanges);
            Assert.True(portal.HasUnexportedChanges);

            Assert.True(portal.SaveJobAs(JobFile("House B.job"), new SaveJobOptions()));
            Assert.False(portal.HasUnsavedChanges);
            Assert.True(portal.HasUnexportedChanges);

            // A pad taken off its level leaves it, and the job has unsaved changes again.
            Assert.True(portal.Job.CurrentLevel.RemoveEntity(pad));
            Assert.Null(pad.Parent);
            Assert.True(portal.HasUnsavedChanges);
        }

        // A new job's engineering setup gives the building code the job keeps and the loading standard
        // that the installed standards make for the code's loading standard properties, and is saved and
        // read back with the job; after the job keeps another code (as its settings grid does) both follow,
        // and are saved and read back with it too.
        [Fact]
        public void AJobsEngineeringSetupIsSavedWithItAndFollowsTheBuildingCodeTheJobKeeps()
        {
            IJobPortalEx portal = NewJob("House G.job");
            Assert.Equal(LoadingStandardType.ASCE722, portal.Job.EngineeringSetup.BuildingCode.LoadingStandardProperties.LoadingStandard);
            Assert.Equal("ASCELoadingStandard", portal.Job.EngineeringSetup.LoadingStandard.GetType().Name);
            string file = JobFile("House G.job");
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);

            IJobPortalEx openedPortal = ((IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions())).JobPortal;
            IJob opened = openedPortal.Job;
            IEngineeringSetup setup = opened.EngineeringSetup;
            Assert.Equal(portal.Job.EngineeringSetup.BuildingCode.Code, setup.BuildingCode.Code);
            Assert.Equal("ASCELoadingStandard", setup.LoadingStandard.GetType().Name);

            var codes = opened.CreatePropertiesType<DisplayBuildingCodeJobSettings>();
            codes.BuildingCodePicker = new EnumPicker(BuildingCodeType.NBCC2015);
            opened.SavePropertiesType(codes);
            Assert.Equal(BuildingCodeType.NBCC2015, setup.BuildingCode.Code);
            Assert.Equal("NBCCLoadingStandard", setup.LoadingStandard.GetType().Name);

            // The job keeping the NBCC 2015 code's display settings is saved and read back with them.
            Assert.True(openedPortal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);
            IJob reopened = ((IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions())).JobPortal.Job;
            Assert.Equal(BuildingCodeType.NBCC2015, reopened.EngineeringSetup.BuildingCode.Code);
            Assert.Equal("NBCCLoadingStandard", reopened.EngineeringSetup.LoadingStandard.GetType().Name);
            Assert.Equal(BuildingCodeType.NBCC2015, reopened.CreatePropertiesType<DisplayBuildingCodeJobSettings>().ContainedProperties.BuildingCodeType);
        }

        [Fact]
        public void AJobsManagersAreOneOfEachInstalledManagerMadeWithItsPortal()
        {
            IJobPortalEx portal = NewJob("House C.job");
            var managers = portal.Managers.ToList();

            Assert.Contains(managers, manager => manager.GetType().FullName == "EntityManagers.ConcreteManager");
            Assert.Equal(managers.Count, managers.Select(manager => manager.GetType().FullName).Distinct().Count());
            Assert.All(managers.OfType<EntityManagerBase>(), manager => Assert.Same(portal, manager.JobPortal));
            Assert.Same(portal.Managers.Registered, portal.AllManagers);
        }

        [Fact]
        public void AnIntegrationOpensTheJobOfAFileTheEngineSaved()
        {
            IJobPortalEx portal = NewJob("House D.job");
            AddPad(portal, 48, 30, -6);
            Assert.True(portal.SaveJobAs(JobFile("House D.job"), new SaveJobOptions()));

            IJob job = JobManager.IntegrationOpenJob(JobFile("House D.job"), new OpenJobOptions());
            Assert.Equal(portal.Job.ID, job.ID);
            Assert.Single(job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true));
        }

        [Fact]
        public void TheMacrosNewFileStepGetsASubscribedViewOfASavedJob()
        {
            string file = JobFile("Macro.job");
            IViewRouter viewRouter = null;
            TestStep newFile = TestStepFactory.CreateStep_TestStep("New File", Guid.NewGuid());
            newFile.FileName = file;
            var step = new NewFileCommand(newFile, services);

            Assert.True(step.RunTestStep(ref viewRouter));
            Assert.True(viewRouter.IsSubscribed);
            Assert.Equal(JobApplicationStyle.EngineeringPackageJob, viewRouter.JobPortalEx().Job.JobStyle);
            Assert.True(File.Exists(file));
        }

        // A macro run without a root keeps a baseline named without a folder as it is: its
        // differences and results go beside it, in the working folder.
        [Fact]
        public void AMacrosBillOfMaterialsCheckOnABaselineNamedWithoutAFolderReportsItsDifferences()
        {
            string baseline = "Bom" + Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(baseline, "1 x 120");
            var check = new BillOfMaterialsValidation(baseline, "Bill of materials");
            TestStep newFile = TestStepFactory.CreateStep_TestStep("New File", Guid.NewGuid());
            newFile.FileName = JobFile("Bom.job");
            newFile.Validation = new BaseValidation[] { check };
            try
            {
                TestHandler.RunTest(new Test(Configuration.SqlServer, newFile), new TestRunOptions { HeadlessServices = new HeadlessServices(services) });

                Assert.False(check.Success);
                Assert.StartsWith("Results do not match expected baseline", check.Report);
                Assert.Equal("", File.ReadAllText(check.ResultFilePath));
            }
            finally
            {
                foreach (string written in new[] { baseline, check.DifferenceFilePath, check.ResultFilePath })
                    File.Delete(written);
            }
        }

        // The main window's dock layout (all its dock windows shown) is saved as the program closes,
        // and the services of the next start read it back when the window asks for it.
        [Fact]
        public void TheDockLayoutSavedOnCloseIsReadBackByTheServicesOfTheNextStart()
        {
            const string allShown = "<dotnetbarlayout><docksite dockside=\"Right\"><bar name=\"Properties\" visible=\"true\" /><bar name=\"Explorer\" visible=\"true\" /></docksite></dotnetbarlayout>";
            services.GetProgramSetting<DockedWindowLayoutSettings>().MainWindowLayout = allShown;
            services.SaveCachedProgramSettings();
            services.ShutDown();
            // The next start holds no setting until one is asked for.
            ProgramSettings.Clear();
            try
            {
                IServices next = Daldaren.Shared.Remoting.ClientHelper.GetServices("", "", 0, false, Daldaren.Shared.Remoting.RemotingConnectionType.Local);
                Assert.Equal(allShown, next.GetProgramSetting<DockedWindowLayoutSettings>().MainWindowLayout);
                next.ShutDown();
            }
            finally
            {
                // Later windows start from the layout of the program's own defaults.
                ProgramSettings.Clear();
                File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LormeNix", "ProgramSettings",
                    typeof(DockedWindowLayoutSettings).FullName + "_" + Guid.Empty + ".setting"));
            }
        }

        [Fact]
        public void ACrashInAnOpenJobOffersItsReloadWhichOpensTheAutosaveCopy()
        {
            IJobPortalEx portal = NewJob("House E.job");
            string file = JobFile("House E.job");
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            var view = (IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions());
            view.Subscribe(null, ViewType.Plan);
            AddPad(view.JobPortal, 10, 10, 0);
            Assert.True(services.SaveJobBackup(view.JobPortal));

            // The handler the services set up from the start.
            IExceptionRecoveryHandler handler = ((AppPortal)services.UIServices.AppPortal).CrashRecoveryHandler;
            ExceptionRecoveryResult result = handler.GetRecoveryResult(new InvalidObjectStateException(new InvalidOperationException(), view.JobPortal.Job), false);
            Assert.False(result.CloseApplication);
            Assert.Equal(string.Format(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.Format_JobReload), "House E.job"), result.IRSendButtonText);

            CommandStep raised = null;
            services.UIServices.AppPortal.CommandStepComplete += (sender, step) => raised = step;
            // The crash reaches the main program's unhandled exception path (from the window's
            // thread), which asks the handler and reloads the job instead of closing.
            const BindingFlags hidden = BindingFlags.Static | BindingFlags.NonPublic;
            Type program = typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program");
            FieldInfo programServices = program.GetField("services", hidden);
            programServices.SetValue(null, services);
            try
            {
                var crash = new InvalidObjectStateException(new InvalidOperationException(), view.JobPortal.Job);
                program.GetMethod("UnhandledUIThreadException", hidden).Invoke(null, new object[] { null, new System.Threading.ThreadExceptionEventArgs(crash) });
            }
            finally
            {
                programServices.SetValue(null, null);
            }

            // The view of the job closes, and a view of its autosave copy (holding the pad) opens.
            Assert.Same(view, raised.ViewChange.ViewRouter);
            var reloaded = (IViewRouterEx)raised.ViewChange.OtherView.ViewRouter;
            Assert.Equal(services.GetAutoSaveJobPath("House E.job"), reloaded.FullName);
            Assert.Single(reloaded.JobPortal.Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true));
        }

        // The reload in the main window: every view of the job closes (the window's job tree and
        // its other job views subscribe before the plan view), and the autosave copy is shown in
        // the plan view the window opens for a job.
        [Fact]
        public void ACrashReloadInTheMainWindowClosesTheJobsPlanViewAndShowsTheAutosaveCopy()
        {
            string file = JobFile("House G.job");
            Assert.True(NewJob("House G.job").SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);
            WithMainWindow(frame =>
            {
                IViewRouter opened = services.OpenJob(frame.UniqueAppID, file, new OpenJobOptions());
                frame.NewJobLoaded(opened);
                BaseView old = frame.OpenViewsIntoJob(opened);
                AddPad(opened.JobPortalEx(), 10, 10, 0);
                Assert.True(services.SaveJobBackup(opened.JobPortalEx()));

                var crash = new System.Threading.ThreadExceptionEventArgs(new InvalidObjectStateException(new InvalidOperationException(), opened.JobPortalEx().Job));
                MethodInfo unhandled = typeof(MainFrame).Assembly.GetType("Daldaren.UI.Program").GetMethod("UnhandledUIThreadException", BindingFlags.Static | BindingFlags.NonPublic);
                ClosingDialogs(() => unhandled.Invoke(null, new object[] { null, crash }), DialogResult.OK);
                Application.DoEvents();

                Assert.DoesNotContain(old, frame.MdiChildren);
                var shown = Assert.Single(frame.MdiChildren.OfType<Planview>());
                Assert.Equal(services.GetAutoSaveJobPath("House G.job"), shown.ViewRouter.FullName);
            });
        }

        // A pad poured on a footing bears on it: the wall utilities' connection query (194) gets the
        // contact from the job's connection manager, which keeps it, and the job saved and opened
        // again still holds it.
        [Fact]
        public void APadOnAFootingIsConnectedToItByTheJobsConnectionManagerAndTheConnectionIsSavedWithTheJob()
        {
            IJobPortalEx portal = NewJob("House J.job");
            ConcreteEntity footing = AddPad(portal, 48, 30, -6);
            ConcreteEntity pad = AddPad(portal, 24, 12, -2);

            Assert.True(Daldaren.Commonwall.Utilities.CommonWallUtilities.EntitiesConnectedWithSameContact(pad, footing, false, portal.Job, ContactGeometry.Surface));
            IConnection connection = Assert.Single(portal.Job.ConnectionManager.GetAllConnectionInvolvingIStructural(pad));
            Assert.Same(footing, connection.Supporter);
            Assert.Same(pad, connection.Supported);
            Point3DArray contact = connection.WorldIntersectionObject();
            Assert.Equal(new[] { 0f, 24f, 0f, 12f, -2f }, new[] { contact.Min(p => p.X), contact.Max(p => p.X), contact.Min(p => p.Y), contact.Max(p => p.Y), contact.Max(p => p.Z) });

            string file = JobFile("House J.job");
            Assert.True(portal.SaveJobAs(file, new SaveJobOptions()));
            services.CloseJob(AppID, file);
            IJob opened = ((IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions())).JobPortal.Job;
            IConnection kept = Assert.Single(opened.ConnectionManager.GetAllConnections().Cast<IConnection>());
            Assert.Equal(-6f, ((ConcreteEntity)kept.Supporter).Properties.Elevation);
            Assert.Contains(kept.Supported, opened.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<IEntity>());
            Assert.Same(kept, Assert.Single(opened.ConnectionManager.GetAllConnectionInvolvingSupported(kept.Supported)));
        }

        // Structurals that no longer touch lose their connection: a pad raised off the footing, and
        // a pad taken out of the job when the job's connections are worked out again (as 088's
        // outlooker input asks).
        [Fact]
        public void AConnectionGoesWhenItsStructuralsNoLongerTouchOrOneLeavesTheJob()
        {
            IJobPortalEx portal = NewJob("House K.job");
            ConcreteEntity footing = AddPad(portal, 48, 30, -6);
            ConcreteEntity pad = AddPad(portal, 24, 12, -2);
            IConnectionManager connections = portal.Job.ConnectionManager;
            Assert.NotNull(connections.LocallyUpdateConnectionObject(footing, pad));

            pad.Properties.Elevation = 0;
            Assert.Null(connections.LocallyUpdateConnectionObject(footing, pad));
            Assert.Equal(0, connections.GetAllConnections().Count);

            pad.Properties.Elevation = -2;
            connections.RecalculateAllConnections(portal);
            Assert.Equal(1, connections.GetAllConnections().Count);
            portal.Job.InitiateEntityDelete(pad);
            connections.RecalculateAllConnections(portal);
            Assert.Equal(0, connections.GetAllConnections().Count);
        }

        // The envelope generator's cut of a structural by a plane: the points where the plane
        // crosses the edges of its solid; a plane that misses it leaves the points as they were.
        [Fact]
        public void APlaneCutsAStructuralAtTheEdgesOfItsSolid()
        {
            IJobPortalEx portal = NewJob("House L.job");
            ConcreteEntity footing = AddPad(portal, 48, 30, -6);
            var cut = new Point3DArray();
            Assert.True(portal.Job.ConnectionManager.FindIntersectionBetweenAPlaneAndAnIStructural(
                new Plane3D(new Point3D(10, 0, 0), new Point3D(10, 1, 0), new Point3D(10, 0, 1)), footing, ref cut));
            Assert.Equal(4, cut.Count);
            Assert.All(cut, p => Assert.Equal(10f, p.X, 3));
            Assert.Equal(new[] { 0f, 30f, -6f, -2f }, new[] { cut.Min(p => p.Y), cut.Max(p => p.Y), cut.Min(p => p.Z), cut.Max(p => p.Z) });

            Assert.False(portal.Job.ConnectionManager.FindIntersectionBetweenAPlaneAndAnIStructural(
                new Plane3D(new Point3D(100, 0, 0), new Point3D(100, 1, 0), new Point3D(100, 0, 1)), footing, ref cut));
            Assert.Equal(4, cut.Count);
        }
    }
}
