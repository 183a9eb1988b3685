/*
 * Lets a user move customer companies from one sales person to another and saves each changed
 * company's block details. Initialize loads sales-skilled employees, all employees of the
 * operating company's facilities, and the block details for the companies in the given table. It
 * keeps the loaded details as the saved baseline and gives the UI editable clones. Picking an
 * employee filters the editable customers to those the baseline assigns to that employee, or to
 * unassigned ones when nothing is picked. A save writes only clones whose sales person differs
 * from the baseline, then rebuilds the ownership map.
 */
namespace LormeNix.Admin.UI.Dialogs.Companies
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessEntities.UserManagement;
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessManagers.UserManagement;
    using LormeNix.Admin.UI.Services;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Validation;
    using LormeNix.Fusion.Model;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.ProjectManagement.Resources;

    public class ReassignSalesPersonViewModel : SavableBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Column names GetCompanyList looks for in the companies table; if either is absent, the
        /// table yields no companies.
        /// </summary>
        private const string _dataColumnName_ID = "ID";
        private const string _dataColumnName_CompanyName = "Customer Name";

        private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly EmployeeManagerBC _employeeManagerBC = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        /// <summary>
        /// One tuple per company: its id, its name, and a clone of its block details that the user
        /// edits. Initialize fills it once in name order.
        /// </summary>
        private readonly EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>> _customers = new EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>>();
        /// <summary>
        /// The subset of the customer tuples shown for the current employee filter, rebuilt by
        /// UpdateAvailableCustomersList. DoSave and DiscardChanges work only on these tuples.
        /// </summary>
        private readonly EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>> _availableCustomers = new EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>>();
        /// <summary>
        /// Only read here: a sales person change on any clone is copied to every tuple in this
        /// collection.
        /// </summary>
        private readonly EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>> _selectedCustomers = new EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>>();
        private readonly List<Employee> _employees = new List<Employee>();
        /// <summary>
        /// Maps a sales person id to the ids of the companies the saved baseline assigns to them.
        /// Companies with no sales person do not appear.
        /// </summary>
        private readonly Dictionary<System.Guid, IList<System.Guid>> _salesPersonAfterCustomers = new Dictionary<System.Guid, IList<System.Guid>>();
        private readonly ISkilledEmployeeService _skilledEmployeeService;
        private ListCollectionView _salesPersonListView;
        private ListCollectionView _employeesListView;
        /// <summary>
        /// Saved baseline keyed by company id. It is only replaced entry by entry after a
        /// successful update, so a clone that differs from its entry counts as an unsaved change.
        /// </summary>
        private Dictionary<System.Guid, CompanyProfileBlockDetails> _companyProfileBlockDetailsList;
        private System.Guid? _selectedEmployeesId;

        #endregion Fields

        #region Constructors

        public ReassignSalesPersonViewModel(
            InquiriesQuotesOrdersService inquiriesQuotesOrderService,
            BusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            ISkilledEmployeeService skilledEmployeeService,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _inquiriesQuotesOrdersService = inquiriesQuotesOrderService;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _skilledEmployeeService = skilledEmployeeService;
        }

        #endregion Constructors

        #region Properties

        public EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>> SelectedCustomers
        {
            get { return _selectedCustomers; }
        }

        public System.Guid? SelectedEmployeesId
        {
            get { return _selectedEmployeesId; }

            // Pending edits are resolved before the filter changes, because the rebuilt customer
            // list would otherwise hide the edited tuples from DoSave.
            set
            {
                this.PromptSaveDialog();
                this.Set(ref _selectedEmployeesId, value);
                this.UpdateAvailableCustomersList();
            }
        }

        public ListCollectionView SalesPersonListView
        {
            get { return _salesPersonListView; }
            private set
            {
                Set(ref _salesPersonListView, value);

                // Every assignment makes a new view, so each view gets exactly one sort by full
                // name.
                SalesPersonListView.SortDescriptions.Add(new SortDescription(nameof(Employee.FullName), ListSortDirection.Ascending));
            }
        }

        public ListCollectionView EmployeesListView
        {
            get { return _employeesListView; }
            private set
            {
                this.Set(ref _employeesListView, value);
                EmployeesListView.SortDescriptions.Add(new SortDescription(nameof(Employee.FullName), ListSortDirection.Ascending));
            }
        }

        public EntityCollection<Tuple<System.Guid, string, CompanyProfileBlockDetails>> AvailableCustomers
        {
            get { return _availableCustomers; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Must run before the filters or saving are used, because every other method reads the
        /// baseline dictionary it builds.
        /// </summary>
        public void Initialize(DataTable companies, IOrganization organization)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Lists employees with the sales skill in the operating company, in contrast to
            // EmployeesListView, which lists employees who currently own customers.
            this.SalesPersonListView = new ListCollectionView(_skilledEmployeeService.GetSkilledEmployeesFromOrganization(ApplicationModel.OperatingCompany, SystemSelectionListItemIds.SkillsSales).ToList());

            foreach (var facility in this._businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany, false))
            {
                this._employees.AddRange(this._employeeManagerBC.GetFullyRealizedEmployeesForFacility(facility.Id));
            }

            // Sorted by name, so the customer tuples and the filtered lists keep alphabetical
            // order.
            IList<IdValuePair> companyList = GetCompanyList(companies).OrderBy(pair => pair.Value).ToList();

            this._companyProfileBlockDetailsList = this._inquiriesQuotesOrdersService.GetCompanyProfileBlockDetails(
                companyList.Select(pair => pair.Id),
                organization).ToDictionary(element => element.Key, element => element.Value);

            // The indexer throws if the service returned no details for a company id. Cloning
            // keeps the baseline untouched while the user edits.
            this._customers.AddRange(companyList.Select(pair => new Tuple<System.Guid, string, CompanyProfileBlockDetails>(
                pair.Id,
                pair.Value,
                this._companyProfileBlockDetailsList[pair.Id].Clone() as CompanyProfileBlockDetails)));

            // Iterates over a copy, so subscribing handlers does not run against the live
            // collection.
            Array.ForEach(this._customers.ToArray(), tuple => tuple.Item3.PropertyChanged += this.OnSalesPersonChanged);

            this.RefreshSalesPersonInformation();

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Do save logic.
        /// </summary>
        /// <returns><see cref="ResultInfo"/> that indicates if save was successful.</returns>
        protected override ResultInfo DoSave()
        {
            ResultInfo result = ResultInfo.ValidResult;
            var changedCompanies = new List<Tuple<System.Guid, string, CompanyProfileBlockDetails>>();
            Mouse.OverrideCursor = Cursors.Wait;

            // Only companies whose clone's sales person id differs from the baseline are written.
            // For example, a customer moved from A to B and back to A is skipped.
            changedCompanies.AddRange(this._availableCustomers
                .Where(tuple => tuple.Item3.SalesPersonId != this._companyProfileBlockDetailsList[tuple.Item1].SalesPersonId));

            string errorCompanies = string.Empty;
            string lockedCompanies = string.Empty;
            var companyProfileBlockDetailsManagerBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockDetailsManagerBC, CompanyProfileBlockDetails>();
            // Each failure adds a line break and the company name, so failures for X and Y give
            // "\nX\nY". A locked company also goes into the error list, so the error message is
            // built whenever any company is locked.
            foreach (var company in changedCompanies)
            {
                if (LockHelper.GetEntityLock(new[] { company.Item1 }) != null)
                {
                    lockedCompanies = string.Format("{0}\n{1}", lockedCompanies, company.Item2);
                    errorCompanies = string.Format("{0}\n{1}", errorCompanies, company.Item2);
                }
                else if (companyProfileBlockDetailsManagerBC.Update(company.Item3).Any())
                {
                    errorCompanies = string.Format("{0}\n{1}", errorCompanies, company.Item2);
                }
                else
                {
                    // The baseline is refreshed only for saved companies, so a later discard keeps
                    // their new sales person.
                    this._companyProfileBlockDetailsList[company.Item1] = company.Item3.Clone() as CompanyProfileBlockDetails;
                }
            }

            if (!string.IsNullOrWhiteSpace(errorCompanies))
            {
                errorCompanies = string.Format(Resource.ReassignSalesPerson_Error_ListOfUnsuccessfulAssignment, errorCompanies);
                // The locked part stays empty when no company was locked, leaving only the general
                // failure list.
                lockedCompanies = string.IsNullOrWhiteSpace(lockedCompanies)
                    ? string.Empty
                    : string.Format(Resource.ReassignSalesPerson_Error_DueToLocked, lockedCompanies);

                errorCompanies = string.Format("{0}.\n{1}.", errorCompanies, lockedCompanies);
                result = new ResultInfo(new[] { new BrokenRule(errorCompanies, null, null) });
            }

            Mouse.OverrideCursor = null;
            return result;
        }

        /// <summary>
        /// Post save logic.
        /// </summary>
        /// <param name="resultInfo"><see cref="ResultInfo"/> from save.</param>
        protected override void PostSave(ResultInfo resultInfo)
        {
            // The flag is cleared in both cases. On error, DiscardChanges resets the clones of the
            // failed companies to their unchanged baseline, while saved companies keep their new
            // value.
            this.HasChanges = false;
            if (resultInfo.HasError)
            {
                this.DiscardChanges();
            }
            else
            {
                this.RefreshSalesPersonInformation();
            }
        }

        /// <summary>
        /// Restores the sales person from the baseline for the visible tuples only, then rebuilds
        /// the map and lists.
        /// </summary>
        public override void DiscardChanges()
        {
            foreach (Tuple<System.Guid, string, CompanyProfileBlockDetails> tuple in this._availableCustomers)
            {
                // The handler is detached during the reset so the restore neither marks the view
                // as changed nor copies the value onto the selected customers.
                tuple.Item3.PropertyChanged -= this.OnSalesPersonChanged;
                tuple.Item3.SalesPerson = this._companyProfileBlockDetailsList[tuple.Item1].SalesPerson;
                tuple.Item3.PropertyChanged += this.OnSalesPersonChanged;
            }

            this.RefreshSalesPersonInformation();
        }

        /// <summary>
        /// Built from the baseline, not the clones, so the filters reflect the saved state until a
        /// save succeeds. For example, baseline companies C1 and C2 with sales person S give the
        /// entry S to [C1, C2].
        /// </summary>
        private void CollectSalesPersonInformation()
        {
            this._salesPersonAfterCustomers.Clear();

            foreach (var id in _companyProfileBlockDetailsList.Keys)
            {
                // A null baseline entry or a missing sales person leaves the company out of the
                // map, so it shows under the unassigned filter.
                System.Guid? companyProfileBlockId = this._companyProfileBlockDetailsList[id]?.SalesPersonId;

                if (!companyProfileBlockId.HasValue)
                {
                    continue;
                }

                if (!this._salesPersonAfterCustomers.ContainsKey(companyProfileBlockId.Value))
                {
                    this._salesPersonAfterCustomers.Add(companyProfileBlockId.Value, new List<System.Guid>());
                }

                this._salesPersonAfterCustomers[companyProfileBlockId.Value].Add(id);
            }
        }

        private IEnumerable<IdValuePair> GetCompanyList(DataTable companies)
        {
            // Find column where we have Guids and Company Names
            var dataColumn_ID = companies.Columns.OfType<DataColumn>().FirstOrDefault(x => x.ColumnName == _dataColumnName_ID);
            var dataColumn_CompanyName = companies.Columns.OfType<DataColumn>().FirstOrDefault(x => x.ColumnName == _dataColumnName_CompanyName);

            if (dataColumn_ID != null && dataColumn_CompanyName != null)
            {
                foreach (DataRow row in companies.Rows)
                {
                    // Formatting through "{0}" turns a null name into an empty string.
                    yield return new IdValuePair(row.Field<System.Guid>(dataColumn_ID), string.Format("{0}", row.Field<string>(dataColumn_CompanyName)));
                }
            }
        }

        private void UpdateAvailableCustomersList()
        {
            this._availableCustomers.Clear();

            // With an employee picked, the list holds that employee's baseline companies, or
            // nothing if the employee owns none. With no employee picked, it holds companies that
            // no sales person owns.
            if (this._selectedEmployeesId.HasValue)
            {
                this._availableCustomers.AddRange(this._customers
                    .Where(element => this._salesPersonAfterCustomers.ContainsKey(this._selectedEmployeesId.Value) &&
                                      this._salesPersonAfterCustomers[this._selectedEmployeesId.Value].Contains(element.Item1)));
            }
            else
            {
                IEnumerable<System.Guid> companyProfileIds = this._salesPersonAfterCustomers.Values.SelectMany(id => id);
                this._availableCustomers.AddRange(this._customers.Where(element => !companyProfileIds.Contains(element.Item1)));
            }
        }

        private void RefreshSalesPersonInformation()
        {
            this.CollectSalesPersonInformation();
            // Only employees who own at least one company in the baseline appear, so an employee
            // whose last customer was moved away drops out after a save.
            this.EmployeesListView = new ListCollectionView(this._employees.Where(emp => this._salesPersonAfterCustomers.Keys.Contains(emp.Id)).ToList());
            this.UpdateAvailableCustomersList();
        }

        /// <summary>
        /// Does nothing without unsaved changes. A Save result saves, a Cancel result drops the
        /// edits, and any other result leaves the edits and the flag as they are.
        /// </summary>
        private void PromptSaveDialog()
        {
            if (!this.HasChanges)
            {
                return;
            }

            MessageBoxEx.ResultValue messageBoxResult = MessageBoxEx.ShowQuestionMessage(Infrastructure.Resources.Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel);

            switch (messageBoxResult)
            {
                case MessageBoxEx.ResultValue.Save:
                    this.Save();
                    break;
                case MessageBoxEx.ResultValue.Cancel:
                    this.HasChanges = false;
                    this.DiscardChanges();
                    break;
            }
        }

        /// <summary>
        /// Any property change on any clone marks the view as changed, not only a sales person
        /// change. The sender's sales person is then copied to every selected customer.
        /// </summary>
        private void OnSalesPersonChanged(object sender, PropertyChangedEventArgs e)
        {
            this.HasChanges = true;

            var changedPerson = sender as CompanyProfileBlockDetails;

            foreach (Tuple<System.Guid, string, CompanyProfileBlockDetails> tuple in this._selectedCustomers)
            {
                // Detaching before the assignment keeps the assignment from calling this handler
                // again for each selected tuple.
                tuple.Item3.PropertyChanged -= this.OnSalesPersonChanged;
                tuple.Item3.SalesPerson = changedPerson.SalesPerson;
                tuple.Item3.PropertyChanged += this.OnSalesPersonChanged;
            }
        }
        #endregion Methods
    }
}
