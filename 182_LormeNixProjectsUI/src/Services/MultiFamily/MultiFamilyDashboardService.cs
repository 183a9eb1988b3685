/*
 * Drives the creation of a multi-family project through two modal dialogs. A set-up dialog first
 * collects the project, customer, salesperson, contact, transaction status and the phase, level
 * and release names. These values are then pushed into the node and job-creation services. After
 * that, a project planner dialog opens on a single root node for the new project. A valid result
 * comes back only when both dialogs are confirmed; otherwise the result is null, and the out
 * project also stays null if the set-up dialog is not confirmed.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Management.Diagnostics;
using LormeNix.Projects.UI.Dialogs.JobCreator;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Unity;
using Unity.Injection;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    public class MultiFamilyDashboardService : DialogService, IMultiFamilyDashboardService
    {
        private readonly IMultiFamilyNodeService _nodeService;
        private readonly IMultiFamilyJobCreationService _jobCreationService;
        private readonly IUnityContainer _container;
        private readonly INumberingSystemManagerBC _numberingSystemManagerBC;

        public MultiFamilyDashboardService(IMultiFamilyNodeService nodeService, IMultiFamilyJobCreationService jobCreationService, IUnityContainer unityContainer, INumberingSystemManagerBC numberingSystemManagerBC)
        {
            _nodeService = nodeService;
            _jobCreationService = jobCreationService;
            _container = unityContainer;
            _numberingSystemManagerBC = numberingSystemManagerBC;
        }

        public ResultInfo OpenSetUpWindow(out Project project)
        {
            ResultInfo result = null;
            project = null;

            // The child container holds the set-up dialog and its address-search factory
            // registrations. Disposing it once the dialog has closed releases them without
            // touching the shared container.
            var myChildContainer = _container.CreateChildContainer();
            myChildContainer.RegisterType<SetUpProjectPlanner>();
            // Registers a factory that the set-up dialog can call with a list of addresses. Each
            // call resolves a new AddressSearchWindow, passing the list as its "addresses"
            // constructor parameter.
            myChildContainer.RegisterType<Func<IEnumerable<SiteAndAddressModel>, AddressSearchWindow>>(
                new InjectionFactory(c => new Func<IEnumerable<SiteAndAddressModel>, AddressSearchWindow>(
                    (IEnumerable<SiteAndAddressModel> addresses) => c.Resolve<AddressSearchWindow>(
                        new ResolverOverride[] { new ParameterOverride("addresses", addresses) }
                        ))));
            var setUpProjectPlannerDialog = myChildContainer.Resolve<SetUpProjectPlanner>();

            // Puts the view model into creation mode before the dialog is shown.
            setUpProjectPlannerDialog.ViewModel.CreatingProject = true;

            setUpProjectPlannerDialog.Owner = FindActiveWindow();
            var results = setUpProjectPlannerDialog.ShowDialog();

            myChildContainer.Dispose();

            // ShowDialog returns a nullable bool, and only an explicit true goes on. A false or
            // null result skips all creation work and logging and returns null.
            if (results == true)
            {
                var loadWatch = Stopwatch.StartNew();
                Log.LogUsage($"Creating Multi-Family {setUpProjectPlannerDialog.ViewModel.SelectedTransactionStatusBlockDetail.TransactionStatus} project", "MultiFamilyDashboardService.OpenSetUpWindow");

                string phaseName = setUpProjectPlannerDialog.ViewModel.PhaseName.Value;
                string levelName = setUpProjectPlannerDialog.ViewModel.LevelName.Value;
                string releaseName = setUpProjectPlannerDialog.ViewModel.ReleaseName.Value;

                // The same three names are also passed to the job-creation service below.
                _nodeService.PassNodeValues(phaseName, levelName, releaseName);

                // These as-casts yield null when the view model holds a different type, and those
                // nulls are handed on unchanged to SetValues.
                var customer = setUpProjectPlannerDialog.ViewModel.Customer as CompanyProfile;
                var salesPerson = setUpProjectPlannerDialog.ViewModel.SalesPerson as Employee;
                var contact = setUpProjectPlannerDialog.ViewModel.OrderTransactionContact as Contact;

                project = setUpProjectPlannerDialog.ViewModel.Project as Project;

                var selectedTransactionStatusBlockDetail = setUpProjectPlannerDialog.ViewModel.SelectedTransactionStatusBlockDetail as TransactionStatusBlockDetail;

                _jobCreationService.SetValues(project, salesPerson, customer, contact, phaseName, levelName, releaseName,
                    selectedTransactionStatusBlockDetail, setUpProjectPlannerDialog.ViewModel.SelectedTaxRateGroupId, setUpProjectPlannerDialog.ViewModel.ProjectSequenceNumber, setUpProjectPlannerDialog.ViewModel.SelectedLibrary);

                List<ProjectPlannerNode> linkTreeObjects = new List<ProjectPlannerNode>();

                // The root node is labelled with the project name, or with the reference when the
                // name is empty. For example, a name of "" and a reference of "P-100" gives the
                // label "P-100".
                ProjectPlannerNode projectNode = new ProjectPlannerNode(project.Name.Equals(string.Empty) ? project.Reference : project.Name, NodeType.ProjectNode, true)
                {
                    AssociatedEntity = project
                };
                linkTreeObjects.Add(projectNode);

                // The list holds only the root node, and the planner is opened in creation mode.
                var pickResult = this.OpenProjectPlanner(projectNode, linkTreeObjects, true, project);

                // The comparison is by reference against ResultInfo.ValidResult, which
                // OpenProjectPlanner returns on confirmation. Any other outcome leaves the result
                // null.
                if (pickResult == ResultInfo.ValidResult && !pickResult.HasError)
                {
                    result = ResultInfo.ValidResult;
                }
                // The timing runs from set-up confirmation until the planner closes, and it is
                // logged whether or not the planner was confirmed.
                loadWatch.Stop();
                Log.LogPerformance("Multi-Family project created", loadWatch.Elapsed.TotalSeconds, "MultiFamilyDashboardService.OpenSetUpWindow");
            }

            return result;
        }

        /// <summary>
        /// Resolves the planner from the main container, not a child one, and initializes it with
        /// an empty Guid. It shows the planner modally and returns ResultInfo.ValidResult only on
        /// an explicit true; otherwise it returns null.
        /// </summary>
        public ResultInfo OpenProjectPlanner(ProjectPlannerNode projectNode, List<ProjectPlannerNode> linkTreeObjects, bool creatingProject, Project project)
        {
            var projectPlanner = _container.Resolve<ProjectPlanner>();

            projectPlanner.ViewModel.Initialize(linkTreeObjects, project, System.Guid.Empty, creatingProject);

            projectPlanner.Owner = FindActiveWindow();
            var result = projectPlanner.ShowDialog();

            if (result.HasValue && result.Value)
            {
                return ResultInfo.ValidResult;
            }

            return null;

        }
    }
}
