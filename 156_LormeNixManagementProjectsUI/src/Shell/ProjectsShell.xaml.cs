/*
 * Code-behind for a ribbon window that hosts one project's docked tool windows and reports on that
 * project. The constructor wires help, theme and key routing. On load the window restores saved
 * layout customizations. Once customizations are loaded, it removes the email window from users
 * without Execute rights and attaches every closed tool window to a common target. LoadNavigation
 * turns an entity id and type name into a selection in the project navigation tree. Each
 * visibility handler registers its view type with a view-model service when shown and unregisters
 * it when hidden, and closing runs save, prompt and cleanup steps in a fixed order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation;
using LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.Shared.Emails;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI.Interfaces;
using Prism.Regions;

namespace LormeNix.Management.Projects.UI.Shell
{
    /// <summary>
    /// Interaction logic for ProjectsShell.xaml
    /// </summary>
    public partial class ProjectsShell : RibbonWindow, IShellView, ISetReportingDataContext
    {
        /// <summary>
        /// A new id is generated for each window instance; OnClosing uses it as the owner id to
        /// close and count the shells associated with this one.
        /// </summary>
        public Guid ShellId { get; } = Guid.NewGuid();

        private readonly ShellService _shellService;
        private readonly CustomizationControlService _customizationControlService;
        private readonly INavigationSelectionService _selectionService;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly IFacilityManagerBC _facilityManagerBC;

        public ProjectsShell(ShellService shellService, INavigationSelectionService selectionService,
            IUnitOfWorkFactory unitOfWorkFactory, IFacilityManagerBC facilityManagerBC)
        {
            _selectionService = selectionService;
            _unitOfWorkFactory = unitOfWorkFactory;
            _shellService = shellService;
            _facilityManagerBC = facilityManagerBC;
            _shellService.SetHelpSource(this);
            Loaded += OnLoaded;
            // Created before InitializeComponent. Its LoadCustomizations runs in OnLoaded and its
            // SaveCustomizations runs only when OnClosing lets the close go ahead.
            _customizationControlService = new CustomizationControlService(this);
            InitializeComponent();
            // Must follow InitializeComponent, because _projectsShellRibbon is a XAML-named
            // element. ThemeChanged reapplies the theme, and the singleton subscription is removed
            // in OnClosed so the manager stops referencing a closed window.
            ThemeManager.Instance.SetRibbonBackstageTheme(_projectsShellRibbon);
            ThemeManager.Instance.ThemeChanged += ThemeChanged;

            // key down events on the price details view are not routed.
            // registering the event handler fixes the route issue
            _pricingDetailsContentControl.KeyDown += PricingDetailsViewKeyDown;
        }

        /// <summary>
        /// The cast in ViewModel throws InvalidCastException if DataContext is another type; if
        /// DataContext is null, the Controller access throws instead.
        /// </summary>
        public DataContextPart PrimaryDataContext
        {
            get
            {
                return ViewModel.Controller.ReportingContext;
            }
        }

        public ProjectsShellViewModel ViewModel
        {
            get
            {
                return (ProjectsShellViewModel)DataContext;
            }

            set
            {
                // Compares references, so assigning the instance already set leaves DataContext
                // untouched.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public string ShellName
        {
            get
            {
                return ShellNames.ProjectSimpleShell;
            }
        }

        /// <summary>
        /// Reports get no secondary contexts, only PrimaryDataContext.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DataContextPart> SecondaryDataContext => null;

        /// <summary>
        /// OnClosing treats a false result as a failed save and asks the user before closing.
        /// </summary>
        public bool ExecuteShellSave()
        {
            return ViewModel.ExecuteShellSave();
        }

        /// <summary>
        /// Project, OrderTransaction and Structure match either the short name or the full type
        /// name; Item and StructureProductionGroup match only the short name. Any other name
        /// selects nothing. Both units of work are created up front, whichever branch runs.
        /// </summary>
        internal void LoadNavigation(Guid entityId, string entityName)
        {
            var unitOfWork = _unitOfWorkFactory.Create<NavigationUnitOfWork>();
            var productionGroupUnitOfWork = _unitOfWorkFactory.Create<ProductionGroupUnitOfWork>();

            if (entityName == "Project" || entityName == typeof(Project).FullName)
            {
                var node = unitOfWork.ProjectRepository.GetProjectNavigationNode(entityId);
                // Each branch loads the project's tree with ChangeProjectNavigationNode and then
                // sets SelectedNavigationNode to a node in that tree.
                _selectionService.ChangeProjectNavigationNode(node);
                _selectionService.SelectedNavigationNode = node;
                return;
            }

            if (entityName == "OrderTransaction" || entityName == typeof(OrderTransaction).FullName)
            {
                var node = unitOfWork.ProjectRepository.GetProjectNavigationNodeByOrderTransactionId(entityId);

                _selectionService.ChangeProjectNavigationNode(node);

                // Order transactions are direct children of the project node; First throws
                // InvalidOperationException if no child has this id.
                var orderTransaction = node.Children.First(x => x.Id == entityId);

                // A history transaction is not selected itself; the project node is selected
                // instead.
                if (orderTransaction.IsHistory)
                {
                    _selectionService.SelectedNavigationNode = node;
                }
                else
                {   
                    _selectionService.SelectedNavigationNode = orderTransaction;

                }

                return;
            }

            if (entityName == "Structure" || entityName == typeof(Structure).FullName)
            {
                var node = unitOfWork.ProjectRepository.GetProjectNavigationNodeByStructureId(entityId);

                // Structures sit two levels below the project node, under its children. The lookup
                // runs before ChangeProjectNavigationNode, so a missing id throws before the tree
                // is changed.
                var changeOrder = node.Children.SelectMany(x => x.Children).First(x => x.Id == entityId);

                _selectionService.ChangeProjectNavigationNode(node);

                _selectionService.SelectedNavigationNode = changeOrder;

                return;
            }

            if (entityName == "Item")
            {
                // For an item, the project node itself is selected rather than a node for the
                // item.
                var node = unitOfWork.ProjectRepository.GetProjectNavigationNodeByItemId(entityId);

                _selectionService.ChangeProjectNavigationNode(node);

                _selectionService.SelectedNavigationNode = node;

                return;
            }

            if (entityName == "StructureProductionGroup")
            {
                // Here entityId is first used to look up production groups. The result's
                // StructureDatabaseId is then converted into a structure id, which overwrites
                // entityId and feeds the same two-level lookup as the Structure branch.
                var node = productionGroupUnitOfWork.ProductionGroupRepository.GetProductionGroupsForStructure(entityId);

                entityId = unitOfWork.StructureRepository.GetStructureIdFromDatabaseId(node.StructureDatabaseId);

                var projectNode = unitOfWork.ProjectRepository.GetProjectNavigationNodeByStructureId(entityId);

                var changeOrder = projectNode.Children.SelectMany(x => x.Children).First(x => x.Id == entityId);

                _selectionService.ChangeProjectNavigationNode(projectNode);

                _selectionService.SelectedNavigationNode = changeOrder;

            }
        }

        /// <summary>
        /// Sets Prism's attached region manager on each docked content control, so regions declared
        /// inside them resolve against the given manager.
        /// </summary>
        internal void PropagateRegionManagerToDockingWindows(IRegionManager regionManager)
        {
            RegionManager.SetRegionManager(_attachmentsContentControl, regionManager);
            RegionManager.SetRegionManager(_jobInfoContentControl, regionManager);
            RegionManager.SetRegionManager(_jobSiteContentControl, regionManager);
            RegionManager.SetRegionManager(_productionGroupsContentControl, regionManager);
            RegionManager.SetRegionManager(_pricingDetailsContentControl, regionManager);
            RegionManager.SetRegionManager(_notesContentControl, regionManager);
        }

        internal void OpenProductionGroupsWindow()
        {
            // The window is re-added only when absent, so repeated calls add no duplicate before
            // Activate brings it forward.
            if (!_dockSite.ToolWindows.Contains(_productionGroupsWindow))
            {
                _dockSite.ToolWindows.Add(_productionGroupsWindow);
            }
            _productionGroupsWindow.Activate();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Runs after the window has closed: shell resources are disposed, the theme handler is
            // removed, and the view model is cleaned up.
            ShellManager.DisposeShellResources(this);

            ThemeManager.Instance.ThemeChanged -= ThemeChanged;
            ViewModel.Cleanup();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Associated shells are closed first. If any remain open afterwards, this window still
            // closes, but it skips saving, the exit message and the customization save.
            ShellManager.CloseAssociatedShellsByOwnerId(ShellId);

            if (ShellManager.GetAssociatedShellCountByOwnerId(ShellId) == 0)
            {
                // When saving fails, any answer other than Yes cancels the close and leaves the
                // window open with nothing else done.
                if (!ExecuteShellSave())
                {
                    if (MessageBoxEx.ShowQuestionMessage(Resource.ShellClosing_Error,
                            MessageBoxEx.MessageBoxExButton.YesNo) != MessageBoxEx.ResultValue.Yes)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                var facility = _facilityManagerBC.GetHomeFacility();

                // The exit message is shown only when this is the application's last window and a
                // home facility exists.
                if (Application.Current.Windows.Count == 1 && facility != null)
                {
                    _shellService.DisplayAppExitMessage(facility.ExitMessage);
                }

                _customizationControlService.SaveCustomizations();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _customizationControlService.LoadCustomizations();
            // Adds the help command binding once the window has loaded.
            CommandBindings.Add(HelpProvider.CommandBinding);
        }

        private void ThemeChanged(object sender, EventArgs e)
        {
            ThemeManager.Instance.SetRibbonBackstageTheme(_projectsShellRibbon);
        }

        private void ProjectsShell_OnCustomizationsLoaded(object sender, RoutedEventArgs e)
        {
            // The email tool window stays only if the current user's Emails privilege includes the
            // Execute flag.
            var privilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.Emails);
            if (!privilege.HasFlag(Privilege.Execute))
            {
                _dockSite.ToolWindows.Remove(_projectEmailWindow);
            }

            //attach the remaining windows after reading from customization.
            var firstActiveToolWindow = _dockSite.ToolWindows.FirstOrDefault(x => x.IsOpen) ?? (IDockTarget)_dockSite;

            // Every tool window that is not open is attached to the first open one. If none is
            // open, it is attached to the dock site itself.
            foreach (ToolWindow window in _dockSite.ToolWindows)
            {
                if (!window.IsOpen)
                {
                    window.Attach(firstActiveToolWindow);
                }
            }
        }

        /// <summary>
        /// The event's NewValue is true when the control becomes visible. Because the handler is
        /// async void, an exception from RegisterView reaches the dispatcher, not a caller.
        /// </summary>
        private async void TrackingPointsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                await ViewModel.TrackingPointService.RegisterView(typeof(TrackingPointsControl));
            }
            else
            {
                ViewModel.TrackingPointService.UnregisterView(typeof(TrackingPointsControl));
            }
        }

        private async void SchedulingDetailsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                await ViewModel.SchedulingService.RegisterView(typeof(SchedulingDetailsControl));
            }
            else
            {
                ViewModel.SchedulingService.UnregisterView(typeof(SchedulingDetailsControl));
            }
        }

        private async void ItemListControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                await ViewModel.ItemService.RegisterView(typeof(ItemListControl));
            }
            else
            {
                ViewModel.ItemService.UnregisterView(typeof(ItemListControl));
            }
        }

        private async void NotesControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                await ViewModel.NotesService.RegisterView(typeof(NotesControl));
            }
            else
            {
                ViewModel.NotesService.UnregisterView(typeof(NotesControl));
            }
        }

        private async void ProductionGroupsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // The production groups view is registered with two services, the tracking point
                // and production group services, and is unregistered from both when hidden.
                await ViewModel.TrackingPointService.RegisterView(typeof(LormeNix.Management.Projects.UI.Shell.ProductionGroups.ProductionGroupsView));
                await ViewModel.ProductionGroupService.RegisterView(typeof(LormeNix.Management.Projects.UI.Shell.ProductionGroups.ProductionGroupsView));
            }
            else
            {
                ViewModel.TrackingPointService.UnregisterView(typeof(LormeNix.Management.Projects.UI.Shell.ProductionGroups.ProductionGroupsView));
                ViewModel.ProductionGroupService.UnregisterView(typeof(LormeNix.Management.Projects.UI.Shell.ProductionGroups.ProductionGroupsView));
            }
        }

        private async void ProjectEmailControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Same visible/hidden pattern, applied to the email control through the project
                // email service.
                await ViewModel.ProjectEmailService.RegisterView(typeof(EmailControl));
            }
            else
            {
                ViewModel.ProjectEmailService.UnregisterView(typeof(EmailControl));
            }
        }

        private void PricingDetailsViewKeyDown(object sender, KeyEventArgs e)
        {
            // The event goes first to this window's own OnKeyDown and then to the static handler
            // of the ProjectsShell class in the LormeNix.Projects.UI.Shell namespace.
            OnKeyDown(e);
            LormeNix.Projects.UI.Shell.ProjectsShell.StaticKeyDownHandler(sender, e);
        }

        void IShellView.Show()
        {
            // The explicit IShellView members forward to the Window methods of the same names.
            Show();
        }

        bool IShellView.Activate()
        {
            return Activate();
        }

        void IShellView.Close()
        {
            Close();
        }
    }
}
