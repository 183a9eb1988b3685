/*
 * Backs the company profiles list in the admin UI. It loads company rows for the modifier's
 * configuration block through dedicated searches and exposes them as ObjectSource. Its commands
 * create, edit and import profiles and reassign sales persons. Edit, import and reassign end in
 * SetObjectSource, as do a successful delete and a matching UpdateDedicateSearchEvent, and that
 * call re-runs the searches so the grid stays current. Each row's last column holds the company
 * profile Guid, which edit, the reporting context and GetModel all read to find the entity. Rows
 * load and the event subscription is made only when the modifier resolves a configuration block,
 * and locking info exists only when the modifier is also local.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using LormeNix.Admin.UI.Dialogs.Companies;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SecurityLogic;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.ConfigurationBlockReferences;
using LormeNix.Common;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework;
using LormeNix.Reporting.ReportEngine.DataContext;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.Companies
{
    /// <summary>
    /// Overrides GetModel and PostDelete of DeletableBaseViewModel, to resolve the selected row to
    /// a CompanyProfile and to reload the list after a delete.
    /// </summary>
    public sealed class CompanyProfilesViewModel : DeletableBaseViewModel, IAdminLockable
    {
        #region Fields

        private readonly IAdminController _controller;
        private readonly IEventAggregator _eventAggregator;
        private readonly CommonFunctionService _commonFunctionService;
        private readonly AdminLockingInfo _lockingInfo;
        /// <summary>
        /// Captured once at construction, whereas CanEdit queries the privilege again on every call
        /// instead of using this value.
        /// </summary>
        private readonly bool _hasModifyPermission;
        private readonly BusinessLevelModifierViewModel _modifier;

        private readonly DelegateCommand _newCommand;
        private readonly DelegateCommand<IList> _editCommand;
        private readonly DelegateCommand<IList> _companyProfilesSelectionChangedCommand;
        private readonly DelegateCommand _importCommand;
        private readonly DelegateCommand _reassignSalesPersonCommand;

        private bool _isDisplayAll;
        /// <summary>
        /// Table bound to the view; it is whichever of _companiesByBlock or _allCompanies the last
        /// SetObjectSource filled.
        /// </summary>
        private DataTable _objectSource;
        /// <summary>
        /// At most one of _companiesByBlock and _allCompanies is non-null at a time, since
        /// SetObjectSource clears both and fills only the one for the current _isDisplayAll.
        /// </summary>
        private DataTable _companiesByBlock;
        private DataTable _allCompanies;
        private DataRowView _selectedRow;
        /// <summary>
        /// Active customer-type companies of the block, reloaded on every SetObjectSource and
        /// handed to the reassign sales person window.
        /// </summary>
        private DataTable _customersByBlock;
        #endregion

        #region Constructors

        public CompanyProfilesViewModel(
            IAdminController controller,
            IEventAggregator eventAggregator,
            CommonFunctionService commonFunctionService,
            BusinessLevelModifierViewModel modifier,
            NavigationItem navigationItem,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _commonFunctionService = commonFunctionService;
            _modifier = modifier;

            // Only edit has a can-execute check (CanEdit's privilege test); the other commands are
            // always executable.
            _editCommand = new DelegateCommand<System.Collections.IList>(EditCompanyProfile, CanEdit);
            _newCommand = new DelegateCommand(NewCompanyProfile);
            // Selection changes do not edit anything; they only retarget the reporting data
            // context to the first selected row.
            _companyProfilesSelectionChangedCommand = new DelegateCommand<IList>(SetReportingContext);
            _importCommand = new DelegateCommand(ImportCompanyProfiles);
            _reassignSalesPersonCommand = new DelegateCommand(ReassignSalesPerson);

            var privilege = SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.CompanyProfile);

            // HasFlag tests only the Update bit, so a privilege combining Update with other flags
            // still grants modify permission.
            _hasModifyPermission = privilege.HasFlag(Privilege.Update);

            // Initializes the modifier for company configuration blocks; the checks below read
            // IsLocal and ConfigurationBlock after this call.
            _modifier.InitializeConfigurationBlock(typeof(CompanyConfigurationBlockElement));
            // In a single-facility setup the view is forced into local mode, which makes editing
            // possible and lets the locking info below be created.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            // SetObjectSource reads ConfigurationBlock.Id, so it is called only inside this guard;
            // without a block ObjectSource stays null and no subscription is made.
            if (_modifier.ConfigurationBlock != null)
            {
                SetObjectSource();
                // The filter passes only events with data that were sent by a
                // CompanyProfileViewModel, and the handler runs on the UI thread because it
                // replaces the bound ObjectSource.
                _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Subscribe(OnCompanyProfileChanged, ThreadOption.UIThread, args => args.Data != null && args.Sender is CompanyProfileViewModel);
            }

            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                // Otherwise _lockingInfo stays null and LockingInfo returns null.
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.CompanyProfileLockingId, _modifier.ConfigurationBlock.Organization);
            }
        }

        #endregion

        #region Properties

        public DataRowView SelectedRow
        {
            get => _selectedRow;
            set { SetObject(ref _selectedRow, value); }
        }

        public BusinessLevelModifierViewModel Modifier
        {
            get { return _modifier; }
        }

        public bool HasModifyPermission
        {
            get { return _hasModifyPermission; }
        }

        /// <summary>
        /// Null when the modifier or its block is missing, or when the block's Organization is not
        /// this Organization type, because of the as cast.
        /// </summary>
        public LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization Organization
        {
            get
            {
                if (_modifier != null && _modifier.ConfigurationBlock != null)
                {
                    return _modifier.ConfigurationBlock.Organization as LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;
                }

                return null;
            }
        }

        public string BusinessLevel { get; private set; }

        public bool IsDisplayAll
        {
            set
            {
                // Set returns true only on a real change, so assigning the same value leaves
                // ObjectSource untouched. Because only one table is loaded at a time, each toggle
                // finds the other table null and searches again. Example from false to true:
                // _allCompanies is null, so AllCompanies calls SetObjectSource, which now sees
                // _isDisplayAll true, runs the AllCompanies search and clears _companiesByBlock.
                if (Set(ref _isDisplayAll, value))
                {
                    if (_isDisplayAll)
                    {
                        ObjectSource = AllCompanies;
                        return;
                    }

                    ObjectSource = CompaniesByBlock;
                }
            }

            get { return _isDisplayAll; }
        }

        public string DisplayAllText
        {
            get { return Resource.DisplayAllText; }
        }

        public DataTable ObjectSource
        {
            get { return _objectSource; }

            private set { Set(ref _objectSource, value); }
        }

        /// <summary>
        /// Lazy getter that relies on _isDisplayAll already being false, since SetObjectSource
        /// fills only the table matching the current mode and this would otherwise stay null.
        /// </summary>
        private DataTable CompaniesByBlock
        {
            get
            {
                if (_companiesByBlock == null)
                {
                    SetObjectSource();
                }

                return _companiesByBlock;
            }
        }

        /// <summary>
        /// Counterpart of CompaniesByBlock; it yields a filled table only while _isDisplayAll is
        /// true.
        /// </summary>
        private DataTable AllCompanies
        {
            get
            {
                if (_allCompanies == null)
                {
                    SetObjectSource();
                }
                return _allCompanies;
            }
        }

        #endregion

        #region Commands

        public ICommand NewCommand
        {
            get { return _newCommand; }
        }

        public ICommand EditCommand
        {
            get { return _editCommand; }
        }

        public ICommand CompanyProfilesSelectionChangedCommand
        {
            get { return _companyProfilesSelectionChangedCommand; }
        }

        public ICommand ImportCommand
        {
            get { return _importCommand; }
        }

        public ICommand ReassignSalesPersonCommand
        {
            get { return _reassignSalesPersonCommand; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Resolves SelectedRow to a CompanyProfile entity, or null when no row is selected.
        /// </summary>
        protected override object GetModel()
        {
            return GetCompanyProfile(SelectedRow);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Simply populates the ObjectSource with either the
        /// companies for the business level to which we have
        /// been bound, or all profiles if the 'IsDisplayAll'
        /// property is set to true.
        /// </summary>
        private void SetObjectSource()
        {
            // The mode search and the customer search share the same criteria, which hold just the
            // current configuration block Id.
            SearchCriteria searchCriteria = new SearchCriteria();

            searchCriteria.Add(_modifier.ConfigurationBlock.Id);

            // Both caches are cleared first, so the table not matching the current mode becomes
            // null and is queried again when the mode later switches.
            _allCompanies = null;
            _companiesByBlock = null;

            if (!_isDisplayAll)
            {
                _companiesByBlock = SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.CompaniesByBlock, searchCriteria);
                ObjectSource = _companiesByBlock;
            }
            else
            {
                _allCompanies = SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.AllCompanies, searchCriteria);
                ObjectSource = _allCompanies;
            }
            // Runs regardless of display mode, so the reassign window always gets block-scoped
            // active customers.
            _customersByBlock = SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveCustomerTypeCompanies, searchCriteria);
        }

        /// <summary>
        /// Reloads when another view publishes a company profile change; the null checks repeat the
        /// subscription filter.
        /// </summary>
        private void OnCompanyProfileChanged(UpdateDedicateSearchEventArgs args)
        {
            if (args != null && args.Data != null)
            {
                SetObjectSource();
            }
        }

        protected override void PostDelete(Foundation.Validation.ResultInfo resultInfo)
        {
            base.PostDelete(resultInfo);

            // Reloads only after a delete without errors; a failed delete leaves the current rows
            // in place.
            if (!resultInfo.HasError)
            {
                SetObjectSource();
            }
        }

        private void NewCompanyProfile()
        {
            // Unlike edit, import and reassign, no SetObjectSource follows this call.
            _commonFunctionService.OpenNewCompanyProfileDialog(Organization, this._controller.ShellId);
        }

        private void EditCompanyProfile(IList dataRowViews)
        {
            // Editing does nothing when the modifier is not local, even when CanEdit reports true.
            if (Modifier.IsLocal)
            {
                if ((dataRowViews == null) || (dataRowViews.Count == 0))
                {
                    return;
                }

                // When several rows are selected, only the first is edited.
                DataRowView rowView = dataRowViews[0] as DataRowView;
                // The profile Guid is taken from the row's last column; with five columns it is
                // ItemArray[4].
                Guid originalCompanyProfileId = (Guid)rowView.Row.ItemArray[rowView.Row.ItemArray.Length - 1];

                this._commonFunctionService.OpenEditCompanyProfileDialog(originalCompanyProfileId, Organization, _controller.ShellId);
                // Re-runs the search after the dialog call returns so the list reflects any edits.
                SetObjectSource();
            }
        }

        private void ImportCompanyProfiles()
        {
            this._commonFunctionService.OpenImportCompanyProfilesDialog(_controller.ShellId);
            SetObjectSource();
        }

        private void ReassignSalesPerson()
        {
            // Passes the block's active customers as loaded by the last SetObjectSource, then
            // reloads everything afterwards.
            _commonFunctionService.OpenReassignSalesPersonWindow(_customersByBlock, Organization, _controller.ShellId);
            SetObjectSource();
        }

        /// <summary>
        /// Returns null for a null view or row; otherwise loads the profile by the Guid in the
        /// row's last column through the CompanyProfileManagerBC obtained from ManagerBCMapper.
        /// </summary>
        private static CompanyProfile GetCompanyProfile(DataRowView dataRowView)
        {
            CompanyProfile companyProfile = null;

            if (dataRowView != null && dataRowView.Row != null)
            {
                Guid originalCompanyProfileId = (Guid)dataRowView.Row.ItemArray[dataRowView.Row.ItemArray.Length - 1];
                companyProfile = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(originalCompanyProfileId);
            }

            return companyProfile;
        }

        /// <summary>
        /// Set the active reporting data context so that the reports
        /// in the Reporting dropdown list for the 'Company Profiles'
        /// section are scoped correctly.
        /// </summary>
        private void SetReportingContext(IList dataRowViews)
        {
            // A null or empty selection leaves the previous ReportingDataContext unchanged.
            if ((dataRowViews == null) || (dataRowViews.Count == 0))
            {
                return;
            }

            DataRowView rowView = dataRowViews[0] as DataRowView;
            Guid originalCompanyProfileId = (Guid)rowView.Row.ItemArray[rowView.Row.ItemArray.Length - 1];

            // Scopes reports to the first selected profile by passing its Guid as a string with
            // the CompanyProfileUsedAtBlock context type.
            _controller.ReportingDataContext = ReportingContextHelper.CreateManagementDataContextPart(DataContextType.CompanyProfileUsedAtBlock, originalCompanyProfileId.ToString());
        }

        /// <summary>
        /// Ignores its parameter and re-reads the current user's CompanyProfile privilege each time
        /// it is evaluated, so it can differ from the cached HasModifyPermission.
        /// </summary>
        private bool CanEdit(object param)
        {
            var privilege = SecurityLogicAPI.GetCurrentUserPrivilege(AdministrationPermission.CompanyProfile);
            return privilege.HasFlag(Privilege.Update);
        }
        #endregion

        /// <summary>
        /// Null unless the modifier was local and had a configuration block at construction.
        /// </summary>
        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        public void Refresh()
        {
        }
    }
}
