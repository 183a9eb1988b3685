/*
 * View model for the business hierarchy screen. It flattens the operating company's organization
 * tree into one bindable list and enables add, edit and delete only when a cell in an organization
 * column is selected. Its commands create, edit, delete and copy organizations and add or remove
 * configuration blocks. Each change that succeeds rebuilds the flat list and invalidates the
 * materials cache. Deletions pass through confirmation dialogs, an authorization dialog unless the
 * system is in employee unsecured mode, and then a service delete; afterwards the cached users and
 * employees of the deleted facilities are evicted and loaded again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Common.ConfigurationBlockComponent.Services;
using LormeNix.Common.ConfigurationBlockComponent.ViewModel;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Materials.API;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using AdminResource = LormeNix.Administration.Resources.Resource;
using CommonResource = LormeNix.Common.Resources.Resource;
using FusionResource = LormeNix.Fusion.Resources.Resource;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Command handlers run their own checks on the current selection, so they do nothing when
    /// invoked with an unsuitable cell selected.
    /// </summary>
    public class BusinessHierarchyViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IBusinessHierarchy>
    {
        // "constructor injected" dependencies
        private readonly IBusinessHierarchy _view;
        private readonly IAdminController _controller;
        /// <summary>
        /// Built from the fixed BusinessHierarchyLockingId, so every instance of this view model
        /// locks under the same id.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminSyncManager _syncManager;
        private readonly Organization _operatingCompany;
        private readonly DelegateCommand _newCommand;
        private readonly DelegateCommand _editOrganizationCommand;
        private readonly DelegateCommand _deleteOrganizationCommand;
        private readonly DelegateCommand _addBlockCommand;
        private readonly DelegateCommand _deleteBlockCommand;
        private readonly DelegateCommand _copyFacilityCommand;
        /// <summary>
        /// Worked out once in the constructor from the ConfigurationHome privilege, so a privilege
        /// change while the view is open is not reflected.
        /// </summary>
        private readonly bool _isAbleToAccessMainOverview;
        /// <summary>
        /// Factory that takes the Business entries of the flat list and the facility to copy, and
        /// returns the window that CopyFacility shows modally.
        /// </summary>
        private readonly Func<IEnumerable<Business>, Facility, CopyFacilityWindow> _copyFacilityWindowCreator;
        private readonly IAdminDialogService _adminDialogService;

        // fields
        private readonly FacilityManagerBC _facilityManagerBC;
        /// <summary>
        /// Depth-first flattening of the hierarchy with parents before children; it is refilled in
        /// place with Clear and Add so that bindings to this one instance see every rebuild.
        /// </summary>
        private readonly ObservableCollection<Organization> _organizationList = new ObservableCollection<Organization>();
        /// <summary>
        /// Written only through IsAddEditDeleteEnabled, which OnSelectionChanged drives from the
        /// selected column.
        /// </summary>
        private bool _isAddEditDeleteEnabled;

        public BusinessHierarchyViewModel(
            IBusinessHierarchy view, 
            IAdminSyncManager syncManager, 
            IAdminController controller, 
            SavableViewModelDependencies dependencies,
            FacilityCreationService facilityCreationService,
            Func<IEnumerable<Business>, Facility, CopyFacilityWindow> copyFacilityWindowCreator,
            IAdminDialogService adminDialogService) : base(dependencies)
        {
            _view = view;
            _controller = controller;
            _syncManager = syncManager;
            // The commands have no CanExecute predicate; enabling in the UI has to come from
            // IsAddEditDeleteEnabled.
            _newCommand = new DelegateCommand(NewOrganization);
            _editOrganizationCommand = new DelegateCommand(EditOrganization);
            _deleteOrganizationCommand = new DelegateCommand(DeleteOrganization);
            _addBlockCommand = new DelegateCommand(AddBlock);
            _deleteBlockCommand = new DelegateCommand(DeleteBlock);
            _copyFacilityCommand = new DelegateCommand(CopyFacility);
            // Captured once; it is the root of every list rebuild and the model that Refresh
            // reloads.
            _operatingCompany = ApplicationModel.OperatingCompany;
            _copyFacilityWindowCreator = copyFacilityWindowCreator;
            _adminDialogService = adminDialogService;

            _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
            // Keeps IsAddEditDeleteEnabled in step with the column of the selected cell.
            _view.SelectedCellChanged += OnSelectionChanged;
            // The first fill also sets IsSingleFacility on the controller and on DataModel.
            UpdateOrganizationList();
            _isAddEditDeleteEnabled = false;
            View.InitializeColumns();
            Privilege administrationPrivilege =
                SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.ConfigurationHome, null);

            // Bitwise test that passes only when the Read bit is set; for example, Read|Write
            // passes and Write alone fails.
            _isAbleToAccessMainOverview = ((administrationPrivilege & Privilege.Read) == Privilege.Read);
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.BusinessHierarchyLockingId);
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        public IBusinessHierarchy View => _view;

        public IAdminController Controller => _controller;

        public ObservableCollection<Organization> OrganizationList => _organizationList;

#pragma warning disable 3003, 3008 
        public ICommand NewCommand => _newCommand;
        public ICommand EditOrganizationCommand => _editOrganizationCommand;
        public ICommand DeleteOrganizationCommand => _deleteOrganizationCommand;
        public ICommand AddBlockCommand => _addBlockCommand;
        public ICommand DeleteBlockCommand => _deleteBlockCommand;
        public ICommand CopyFacilityCommand => _copyFacilityCommand;
        public bool IsAbleToAccessMainOverview => _isAbleToAccessMainOverview;
#pragma warning restore 3003, 3008       

        public bool IsAddEditDeleteEnabled
        {
            get { return _isAddEditDeleteEnabled; }
            // The private setter leaves selection changes as the only way to change the flag, and
            // SetProperty raises the change notification for bindings.
            private set { SetProperty(ref _isAddEditDeleteEnabled, value, nameof(IsAddEditDeleteEnabled));}
        }

        /// <summary>
        /// A new array is returned on each read; the entity types are Facility and Business.
        /// </summary>
        public Type[] EntityTypes => new Type[] { typeof(Facility), typeof(Business) };

        public bool InclusiveIndication
        {
            get { return true; }
        }

        /// <summary>
        /// Reloads the operating company through the controller before rebuilding. Rebuilding first
        /// would flatten the stale child collections.
        /// </summary>
        public void Refresh()
        {
            var models = new List<BaseEntity> { _operatingCompany };
#pragma warning disable 8611
            _controller.RefreshModels(models, this);
#pragma warning restore 8611
            UpdateOrganizationList();
        }

        #region Private Methods

        private void OnSelectionChanged(object sender, SelectedCellsChangedEventArgs args)
        {
            // A cell in the "Name", "ID" or "Type" column enables the flag. Any other column, or a
            // null identifier, clears it.
            IsAddEditDeleteEnabled = IsColumnOrganization(View.SelectedColumnIdentifier);
        }

        /// <summary>
        /// Create new organization
        /// </summary>
        private void NewOrganization()
        {
            // Acts only when an organization is selected and the selected cell is in an
            // organization column.
            Organization orgReg = View.SelectedOrganization;
            if (orgReg != null && IsColumnOrganization(View.SelectedColumnIdentifier))
            {
                _ = orgReg.IsOperatingCompany;
                ElementRelationship rel = ElementRelationship.Parent;

                // rel starts as Parent and is passed by reference; its value after the call is not
                // read here.
                _adminDialogService.ShowNewOrganizationDialog(orgReg, _controller.ShellId, ref rel);                

                // The dialog's outcome is not checked, so the list is rebuilt and the cache
                // invalidated even when nothing was created.
                UpdateOrganizationList();

                MaterialApi.Invalidate();
            }
        }

        /// <summary>
        /// Delete organization
        /// </summary>
        private void DeleteOrganization()
        {
            Organization orgReg = View.SelectedOrganization;
            bool result = false;
            // Employees are gathered before the delete runs, so the list reflects the hierarchy as
            // it stood when the delete was requested.
            var affectedEmployees = new List<Employee>();

            if (orgReg != null && IsColumnOrganization(View.SelectedColumnIdentifier))
            {
                if (orgReg.IsFacility)
                {
                    // A facility contributes its own employees; a business contributes the
                    // employees of each facility that GetChildren returns for it.
                    affectedEmployees.AddRange(ManagerBCHelper.GetChildren<Employee>((Facility)orgReg));
                    result = DeleteFacility((Facility)orgReg);
                    if (result && orgReg.IsFacility)
                    {
                        // The facility id is removed as a security qualifier only after the delete
                        // has succeeded.
                        SecurityAPI.Instance.RemoveValidQualifier(orgReg.Id);
                    }
                }
                else
                {
                    var facilities = new List<Facility>();
                    facilities.AddRange(ManagerBCHelper.GetChildren<Facility>((Business)orgReg));
                    foreach (Facility fac in facilities)
                    {
                        affectedEmployees.AddRange(ManagerBCHelper.GetChildren<Employee>(fac));
                    }
                    result = DeleteBusiness((Business)orgReg);
                }

                if (result)
                {
                    // The caches and managers are fetched only when a delete succeeded.
                    var userCache = EntityCacheFactory.Instance.GetCache<User>();
                    var employeeCache = EntityCacheFactory.Instance.GetCache<Employee>();
                    var employeeManagerBc = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
                    var userManagerBc = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

                    // For each affected employee, the linked user (if one is found) and the
                    // employee are removed from their caches and then fetched again through the
                    // manager, so the caches match the state after the delete.
                    foreach (Employee emp in affectedEmployees)
                    {
                        var userId = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(
                                UserEmployeeBC.CustomFunction.GetUserIdByEmployeeId,
                                emp.Id);
                        if (userId != null)
                        {
                            userCache.Remove(userId.Value);
                            userManagerBc.Get(userId.Value);
                        }
                        employeeCache.Remove(emp.Id);
                        employeeManagerBc.Get(emp.Id);
                    }

                    UpdateOrganizationList();

                    //after deleting we need to clear the materials cache to prevent deleted labor rates from being used for calculations
                    MaterialApi.Invalidate();

                    // If the controller's current organization is no longer valid, the controller
                    // switches back to the operating company before the operating company row is
                    // selected.
                    if (!ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().IsValidOrganization(_controller.CurrentOrganization))
                    {
                        _controller.ChangeOrganization(ApplicationModel.OperatingCompany, "Business Hierarchy");
                    }
                    View.SelectOperatingCompany();
                }
            }
        }

        /// <summary>
        /// Add configuration block
        /// </summary>
        private void AddBlock()
        {
            // Both an organization and a block definition must be selected; the column does not
            // matter here.
            Organization org = View.SelectedOrganization;
            Block blockDefinition = View.SelectedBlockMetadata;

            if (org != null && blockDefinition != null)
            {
                // The confirmation defaults to No, so only an explicit Yes adds the block.
                MessageBoxResult result = MessageBox.Show(CommonResource.ConfigurationBlock_Add_Confirmation_Msg, FusionResource.Application_Title,
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                if (result == MessageBoxResult.Yes)
                {
                    IConfigurationBlock block = CreateConfigurationBlock(org, blockDefinition);

                    // A null block means the insert was refused and its first broken rule has
                    // already been shown, so nothing is refreshed.
                    if (block != null)
                    {
                        // Only a "Costing" block on a facility refreshes that facility's labor
                        // cost scheme and material cost category links; other blocks, and any
                        // block on a business, skip this.
                        if (org.IsFacility && blockDefinition.Name == "Costing")
                        {
                            var facility = (Facility)org;
                            ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeFacilityManagerBC, LaborCostSchemeFacility>().RefreshLaborCostSchemeFacilities(facility, _syncManager); 
                            _facilityManagerBC.RefreshMaterialCostCategoryFacilities(facility, _syncManager);
                        }

                        UpdateOrganizationList();

                        //After canceling changes in labor rates tab, the "old" rates would be loaded.
                        //This does not happen with "Add" / "Delete" rows in general.
                        MaterialApi.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Delete configuration block
        /// </summary>
        private void DeleteBlock()
        {
            Organization org = View.SelectedOrganization;
            Block blockDefinition = View.SelectedBlockMetadata;

            // The existing block is looked up only when a definition is selected; with no block
            // there is nothing to delete.
            ConfigurationBlock block = blockDefinition != null ? GetConfigurationBlock(org, blockDefinition) : null;

            if (org != null && block != null)
            {
                // The list is rebuilt and the cache invalidated only when the helper reports a
                // successful delete.
                if (DeleteConfigurationBlock(org, block))
                {
                    UpdateOrganizationList();

                    MaterialApi.Invalidate();
                }
            }
        }

        
        /// <summary>
        /// Edit organization
        /// </summary>
        private void EditOrganization()
        {
            Organization org = View.SelectedOrganization;
            string columnID = View.SelectedColumnIdentifier;

            // Editing means navigating to the organization's overview through the controller, not
            // opening a dialog.
            if (org != null && IsColumnOrganization(columnID))
            {
                _controller.ChangeOrganization(org, GetOverviewNavigationKey(org));
            }
        }

        /// <summary>
        /// Facility is checked first, so a facility always maps to "FacilityOverview". A
        /// non-facility operating company maps to "OperatingCompanyOverview", and every other
        /// organization maps to "BusinessOverview".
        /// </summary>
        private string GetOverviewNavigationKey(IOrganization org)
        {
            if (org.IsFacility)
            {
                return "FacilityOverview";
            }

            if (org.IsOperatingCompany)
            {
                return "OperatingCompanyOverview";
            }

            return "BusinessOverview";
        }

        /// <summary>
        /// Update collection of organization
        /// </summary>
        private void UpdateOrganizationList()
        {
            // Clears the list and refills it from the operating company, then recomputes the
            // single-facility flag and copies it to DataModel so both agree.
            _organizationList.Clear();
            UpdateOrganizationList(_operatingCompany, _organizationList);

            _controller.IsSingleFacility = _facilityManagerBC.HasSingleFacility();
            DataModel.Instance.IsSingleFacility = _controller.IsSingleFacility;
        }

        /// <summary>
        /// Update collection of organization
        /// </summary>
        private void UpdateOrganizationList(Organization organization, ObservableCollection<Organization> organizationList)
        {
            // Pre-order walk that skips null nodes. For example, an operating company with
            // business A (facilities F1, F2) and business B yields [OpCo, A, F1, F2, B]. Each
            // facility is fully realized before it is added.
            if (organization != null)
            {
                if (organization is Facility)
                {
                    _facilityManagerBC.FullyRealizeFacility((Facility)organization);
                }

                organizationList.Add(organization);
                if (organization.ChildOrganizations != null && organization.ChildOrganizations.Count > 0)
                {
                    foreach (Organization org in organization.ChildOrganizations)
                    {
                        UpdateOrganizationList(org, organizationList);
                    }
                }
            }
        }

        /// <summary>
        /// Get configuration block
        /// </summary>
        private ConfigurationBlock GetConfigurationBlock(Organization organization, Block blockDefinition)
        {
            // Finds the organization's block by the definition's GroupId.
            return ConfigurationBlockManagerBC.GetInOrganizationByType(organization, blockDefinition.GroupId);
        }

        /// <summary>
        /// Create configuration block
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="blockDefinition"></param>
        private IConfigurationBlock CreateConfigurationBlock(Organization organization, Block blockDefinition)
        {
            // Creates the block from its definition and inserts it under the block of the same
            // definition on the parent organization. Null or empty broken rules count as success:
            // the Add change is broadcast and the block returned. Otherwise only the first rule's
            // message is shown. A null organization, or a failed insert, returns null.
            if (organization != null)
            {
                var bc = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
                IConfigurationBlock entity = ConfigurationBlockManagerBC.Create(organization, blockDefinition);
                IConfigurationBlock parentBlock = bc.GetBlock(blockDefinition, organization.ParentId);

                IList<BrokenRule> brokenRules = bc.Insert(entity, parentBlock);
                // Either a null list or an empty list means the insert raised no rules.
                if (brokenRules == null || (brokenRules != null && brokenRules.Count == 0))
                {
                    ApplicationModel.NotifyChanged(entity, null, ChangedAction.Add);

                    return entity;
                }

                MessageBoxEx.ShowErrorMessage(GlobalResources.GetString(brokenRules[0].MessageOrMessageID));
            }

            return null;
        }

        /// <summary>
        /// Delete configuration block
        /// </summary>
        /// <param name="organization"></param>
        /// <param name="block"></param>
        private bool DeleteConfigurationBlock(Organization organization, ConfigurationBlock block)
        {
            // Validates the delete before asking anything; any broken rule shows the first message
            // and returns false. Otherwise the confirmation depends on whether active facilities
            // are found through the block's organization.
            if (block != null)
            {
                IList<BrokenRule> brokenRules = null;

                brokenRules = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance).ValidateForDatabaseDelete(block);
                if (brokenRules != null && brokenRules.Count > 0)
                {
                    MessageBoxEx.ShowErrorMessage(GlobalResources.GetString(brokenRules[0].MessageOrMessageID));
                }
                else
                {
                    List<Facility> result = FacilityManagerBC.GetFacilitiesByOrganization(block, (Organization)block.Organization, new List<Facility>(), ActiveStatus.Active);

                    // When active facilities are found, the dialog lists their names together with
                    // the block's selection list value, and the delete proceeds only on OK.
                    if (result.Count > 0)
                    {
                        List<String> msgParams = new List<String>();

                        foreach (Facility fac in result)
                        {
                            msgParams.Add(fac.Name);
                        }
                        List<String> listItemMsgParams = new List<string>();
                        ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC(typeof(ApplicationSelectionListItem).Name) as ApplicationSelectionListItemManagerBC;
                        // If the selection list manager cannot be resolved, an empty string is
                        // listed instead.
                        String applicationSelectionListValue = applicationSelectionListItemManagerBC != null ? applicationSelectionListItemManagerBC.GetApplicationSelectionListValue(block.Id) : "";
                        listItemMsgParams.Add(applicationSelectionListValue);

                        if (_adminDialogService.ShowInvalidFacilityDialog(
                            FusionResource.Application_Title,
                            CommonResource.ConfigurationBlock_Delete_HasThreeBlock_Confirmation_Msg,
                            msgParams,
                            AdminResource.List_Of_ConfigurationBlock_Needed,
                            listItemMsgParams,
                            InfrastructureResource.Message_Confirm) == MessageBoxResult.OK)
                        {
                            return DeleteConfigurationBlock(block);
                        }
                    }
                    else if (
                        MessageBox.Show(CommonResource.ConfigurationBlock_Delete_Confirmation_Msg, FusionResource.Application_Title,
                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        return DeleteConfigurationBlock(block);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Performs the delete. A first rule that starts with ItemCannotBeDeleted is shown as a
        /// fixed message; any other rules are all shown. Returns true only when no rules come back.
        /// </summary>
        private bool DeleteConfigurationBlock(ConfigurationBlock block)
        {
            IList<BrokenRule> brokenRules = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance).Delete(block);
            if (brokenRules != null && brokenRules.Count > 0)
            {
                if (brokenRules[0].MessageOrMessageID.StartsWith(BrokenRuleKeys.ItemCannotBeDeleted))
                {
                    MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData,
                        new string[] { CommonResource.ConfigurationBlock_CannotDeleteMsg });
                }
                else
                {
                    MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData,
                        brokenRules);
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refuses to delete the home facility. Otherwise it needs the delete confirmation to
        /// return OK and, unless the system is in employee unsecured mode, the authorization dialog
        /// to return OK as well. Returns true only when the service delete reports no error.
        /// </summary>
        private bool DeleteFacility(Facility facility)
        {
            bool isSuccess = false;

            var homeFacility = _facilityManagerBC.GetHomeFacility();
            // Both the null check and the home-facility test must pass for the refusal message to
            // appear.
            if (homeFacility != null && FacilityBC.IsHomeFacility(homeFacility, facility))
            {
                MessageBoxEx.ShowErrorMessage(AdminResource.Facility_Delete_Login_Conform);
            }
            else
            {
                if (_adminDialogService.ShowDeleteOrganizationDialog(facility) == MessageBoxResult.OK)
                {
                    MessageBoxResult data = MessageBoxResult.OK;

                    // In employee unsecured mode, data stays OK and no authorization dialog is
                    // shown.
                    if (!SecuritySettingsManagerBC.GetSecuritySettingsForSystem().EmployeeUnsecuredMode)
                    {
                        data = _adminDialogService.ShowUserAuthorizationDialog();
                    }

                    if (data == MessageBoxResult.OK)
                    {
                        CommonService service = new CommonService();
                        ResultInfo vInfo = service.Delete(facility);

                        if (vInfo.HasError)
                        {
                            MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, vInfo.Errors);
                        }
                        else
                        {
                            isSuccess = true;
                        }
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Checks run in order: a business that contains the home facility is refused first, then
        /// the operating company. Only after both pass do the confirmation, optional authorization
        /// and service delete run, with errors shown as in DeleteFacility.
        /// </summary>
        private bool DeleteBusiness(Business business)
        {
            var homeFacility = _facilityManagerBC.GetHomeFacility();
            if (homeFacility != null && FacilityBC.IsBusinessContainHomeFacility(homeFacility, business))
            {
                MessageBoxEx.ShowErrorMessage(AdminResource.Business_Delete_Business_Belong_Login_Facility_Conform);
                return false;
            }

            if (business.IsOperatingCompany)
            {
                MessageBoxEx.ShowErrorMessage(AdminResource.Business_CannotDelete_OperatingCompany);
                return false;
            }

            if (_adminDialogService.ShowDeleteOrganizationDialog(business) == MessageBoxResult.OK)
            {
                MessageBoxResult privilegeCheckResult = MessageBoxResult.OK;

                if (!SecuritySettingsManagerBC.GetSecuritySettingsForSystem().EmployeeUnsecuredMode)
                {
                    privilegeCheckResult = _adminDialogService.ShowUserAuthorizationDialog();
                }

                if (privilegeCheckResult == MessageBoxResult.OK)
                {
                    CommonService service = new CommonService();
                    ResultInfo vInfo = service.Delete(business);

                    if (vInfo.HasError)
                    {
                        MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, vInfo.Errors);
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null returns false. Otherwise the id must match "Name", "ID" or "Type"; CompareTo
        /// returning 0 marks a match.
        /// </summary>
        private bool IsColumnOrganization(string columnID)
        {
            if (columnID == null)
            {
                return false;
            }

            return ((columnID.CompareTo("Name") == 0)
                    || (columnID.CompareTo("ID") == 0)
                    || (columnID.CompareTo("Type") == 0));
        }

        private void CopyFacility()
        {
            // Does nothing unless a Facility is selected. The window receives every Business in
            // the flat list, whatever its depth.
            if (View.SelectedOrganization is Facility facility)
            {
                var vm = _copyFacilityWindowCreator(_organizationList.OfType<Business>().ToList(), facility);
                vm.Owner = WindowHelper.GetActiveWindow();
                // The list is rebuilt and the cache invalidated only when the dialog returns true.
                if (vm.ShowDialog().Value)
                {
                    UpdateOrganizationList();
                    MaterialApi.Invalidate();
                }
            }
        }
        #endregion
    }
}
