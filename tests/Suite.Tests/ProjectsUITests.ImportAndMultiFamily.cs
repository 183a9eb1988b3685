using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Services.MultiFamily;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the import, sync and multi-family services, as far as a run goes without WPF or a
    // database server.
    public partial class ProjectsUITests
    {
        // Answers an interface's calls by member name; a member not answered gives its type's
        // default.
        private sealed class Fake<T> : RealProxy where T : class
        {
            private readonly Func<string, object[], object> _answer;

            private Fake(Func<string, object[], object> answer) : base(typeof(T))
            {
                _answer = answer;
            }

            public static T Of(Func<string, object[], object> answer = null)
            {
                return (T)new Fake<T>(answer ?? ((name, args) => null)).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object[] args = call.Args;
                object result = _answer(call.MethodName, args);
                if (result == null && returnType.IsValueType && returnType != typeof(void))
                {
                    result = Activator.CreateInstance(returnType);
                }

                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        // A manual truss file that cannot be read: its read error was never added to the errors,
        // so the file was left out of the import without a word to the user.
        [Fact]
        public void ImportManualTrusses_UnreadableFile_ReportsTheReadError()
        {
            var readError = new BrokenRule("The truss file T1 could not be read.");
            var reader = Fake<IModelFileReader>.Of((name, args) =>
            {
                if (name == nameof(IModelFileReader.ReadTruss))
                {
                    args[1] = readError;
                }

                return null;
            });
            var importer = new TrussImporter(reader, Fake<IComponentItemCreatorUpdater>.Of(), null, null, null);
            var files = new TrussFileProvider();
            files.AddFiles(@"C:\Jobs\1001", new[] { new ImportExportEntity { Name = "T1" } });
            var structure = new Structure();
            var errors = new List<BrokenRule>();

            importer.ImportManualTrusses(files, structure, structure, new OrderTransaction(), null, false,
                new BackgroundWorker { WorkerReportsProgress = true }, errors);

            Assert.Contains(readError, errors);
        }

        // Multi-family job creation set up for a project whose facility has a delivery tracking
        // point, then for one whose facility has none: the first facility's definition stayed and
        // was applied to the second project's releases.
        [Fact]
        public void MultiFamilySetValues_FacilityWithoutTrackingPoints_KeepsNoEarlierDefinition()
        {
            var deliveryDate = new ApplicationSelectionListItem(Guid.NewGuid());
            var productionDate = new ApplicationSelectionListItem(Guid.NewGuid());
            var selectionLists = Fake<IApplicationSelectionListItemManagerBC>.Of((name, args) =>
                name == nameof(IApplicationSelectionListItemManagerBC.GetApplicationSelectionListItem)
                    ? ((ApplicationSelectionListItemType)args[0] == ApplicationSelectionListItemType.DeliveryDate_TY ? deliveryDate : productionDate)
                    : null);
            var definitions = Fake<ITrackingPointDefinitionManagerBC>.Of((name, args) =>
                name == nameof(ITrackingPointDefinitionManagerBC.UserHasPermissionForTrackingPoint) ? (object)true : null);
            var organization = Fake<IBusinessOrganizationConfigurationService>.Of((name, args) =>
                name == nameof(IBusinessOrganizationConfigurationService.GetFacilities) ? new List<Facility>() : null);
            var service = new MultiFamilyJobCreationService(null, null, null, null, null, null, null, definitions,
                null, null, null, organization, null, null, null, null, null, null, selectionLists, null,
                Fake<IEmployeeManagerBC>.Of(), null, null, null, Fake<IMultiFamilyReferenceService>.Of(), null, null);

            var trackedFacility = new Facility(Guid.NewGuid(), "Plant 1");
            ((ICollection<TrackingPointFacility>)trackedFacility.TrackingPointFacilities).Add(new TrackingPointFacility
            {
                ScheduledDateId = deliveryDate.Id,
                TrackingPointDefinition = new TrackingPointDefinition(),
            });
            service.SetValues(new Project { Facility = trackedFacility }, null, null, null, null, null, null, null, null, null, null);
            service.SetValues(new Project { Facility = new Facility(Guid.NewGuid(), "Plant 2") }, null, null, null, null, null, null, null, null, null, null);

            service.CheckTrackingPointDefinitions(out bool deliveryDefinitionSet, out bool productionDefinitionSet);
            Assert.False(deliveryDefinitionSet);
        }

        // An options model read for an order whose structure category no management scheme names
        // as its default: reading the missing scheme's XML threw, so the options model was never
        // imported.
        [Fact]
        public void ReadOptionsModel_CategoryWithoutDefaultScheme_ImportsTheElevation()
        {
            var category = new ApplicationSelectionListItem(Guid.NewGuid(), "Walls", 0, Guid.NewGuid());
            var orderTransaction = new OrderTransaction { DatabaseId = 1001 };
            var structure = new Structure();
            ((ICollection<Structure>)orderTransaction.Structures).Add(structure);
            var elevations = Fake<IMultiModelInfo>.Of((name, args) =>
                name == "get_FramingModels" ? new Dictionary<string, IFramingModel> { { "A", null } } : null);
            bool imported = false;
            var modelImporter = Fake<IModelImporter>.Of((name, args) =>
            {
                imported |= name == nameof(IModelImporter.ImportOptionsModel);
                return name == nameof(IModelImporter.ReadElevationsFromOptionsModel) ? elevations : null;
            });
            var orders = Fake<IOrderTransactionManagerBC>.Of((name, args) =>
            {
                if (name != nameof(IOrderTransactionManagerBC.GetStructureCategoriesWithImportPatterns))
                {
                    return null;
                }

                args[1] = new List<MgmtScheme>();
                return new[] { category };
            });
            var worker = new BackgroundWorker();
            var finished = new ManualResetEvent(false);
            Exception readError = null;
            var dialog = Fake<IProgressDialogWindow>.Of((name, args) =>
                name == nameof(IProgressDialogWindow.ShowDialog) ? (object)finished.WaitOne(TimeSpan.FromSeconds(30)) : null);
            var progress = Fake<IProgressDialogWindowViewModel>.Of((name, args) =>
                name == "get_BackgroundWorker" ? worker : name == "get_View" ? (object)dialog : null);
            var dialogs = Fake<ICommonDialogService>.Of((name, args) =>
            {
                if (name != nameof(ICommonDialogService.CreateProgressDialog))
                {
                    return null;
                }

                worker.DoWork += (DoWorkEventHandler)args[1];
                worker.RunWorkerCompleted += (RunWorkerCompletedEventHandler)args[3];
                return progress;
            });
            var service = new OptionsModelService(dialogs, Fake<IFeatureSuppressionSettingsHelper>.Of(), modelImporter,
                null, null, null, orders, Fake<IProjectManagerBC>.Of(), Fake<IStructureManagerBC>.Of());

            service.ReadElevationsFromOptionsModel(@"C:\Jobs\1001\Options.tmdl", orderTransaction, null, (sender, e) =>
            {
                readError = e.Error;
                finished.Set();
            });

            Assert.Null(readError);
            Assert.True(imported);
            Assert.Equal("A", structure.Elevation);
        }

        // Release references checked before a multi-family project is made: two releases under
        // different levels with the same reference passed, and a release beside a level was
        // counted twice, so a tree without a duplicate was refused.
        [Fact]
        public void ProjectPlannerReferences_AreComparedAcrossLevels()
        {
            Func<string, ProjectPlannerNode> release = reference =>
                new ProjectPlannerNode("Release", NodeType.ReleaseNode, true) { OTReference = reference, PotentialReference = reference };
            Func<ProjectPlannerNode, ProjectPlannerNode> level = child =>
            {
                var node = new ProjectPlannerNode("Level", NodeType.LevelNode, true);
                child.Parent = node;
                return node;
            };
            var viewModel = (ProjectPlannerViewModel)FormatterServices.GetUninitializedObject(typeof(ProjectPlannerViewModel));
            MethodInfo checkReferences = typeof(ProjectPlannerViewModel).GetMethod("CheckReferences", BindingFlags.Instance | BindingFlags.NonPublic);

            Assert.False((bool)checkReferences.Invoke(viewModel, new object[] { new[] { level(release("Q-1")), level(release("Q-1")) } }));
            Assert.True((bool)checkReferences.Invoke(viewModel, new object[] { new[] { release("Q-1"), level(release("Q-2")) } }));
        }

        // A sub-option chosen in the site-specific options dialog: its parent's exclusions were
        // written into the option's own exclusion list, so the shared option data changed with
        // every opening of the dialog.
        [Fact]
        public void SiteSpecificOptions_ChosenSubOption_KeepsItsOwnExclusions()
        {
            var excludedBySubOption = Guid.NewGuid();
            var subOption = new SiteSpecificOptionsModel { Id = Guid.NewGuid(), Name = "Bay window" };
            subOption.ExcludedOptions.Add(excludedBySubOption);
            var option = new SiteSpecificOptionsModel { Id = Guid.NewGuid(), Name = "Front porch" };
            option.ExcludedOptions.Add(Guid.NewGuid());
            option.SubOptions.Add(subOption);

            new SelectSiteSpecificOptionsViewModel(new List<ISiteSpecificOptionsModel> { option }, new List<Guid> { subOption.Id });

            Assert.Equal(new[] { excludedBySubOption }, subOption.ExcludedOptions);
        }
    }
}
