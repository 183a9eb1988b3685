using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    /// <summary>
    /// The view model of the multi family project planner's set-up window: the project being
    /// created (or the existing one whose order details are shown again), the order details its
    /// first order transactions take (customer, sales person, contact, status, tax rate group) and
    /// the names of the phase, level and release nodes the planner starts from. The multi family
    /// services read these once the window closes with OK.
    /// </summary>
    public class SetUpProjectPlannerViewModel : EmptyViewModel
    {
        private readonly DedicatedSearchLookupViewModel<CompanyProfile> _customerLookUpViewModel;
        private bool _creatingProject;
        private Project _project;
        private CompanyProfile _customer;
        private Employee _salesPerson;
        private Contact _orderTransactionContact;
        private TransactionStatusBlockDetail _selectedTransactionStatusBlockDetail;
        private Guid? _selectedTaxRateGroupId;
        private ApplicationSelectionListItem _phaseName;
        private ApplicationSelectionListItem _levelName;
        private ApplicationSelectionListItem _releaseName;
        private string _projectSequenceNumber = string.Empty;
        private string _selectedLibrary;

        public SetUpProjectPlannerViewModel(DedicatedSearchLookupViewModel<CompanyProfile> customerLookUpViewModel)
        {
            _customerLookUpViewModel = customerLookUpViewModel;
            _customerLookUpViewModel.SetQuery(new DedicatedSearchQuery(DedicatedSearchType.Company, Resource.DedicatedSearch_ListOfCompanies), SearchCustomerHandler);
        }

        /// <summary>
        /// True while a new multi family project is set up; false when the window shows an
        /// existing project's order details. Setting it true starts a new project when none is set.
        /// </summary>
        public bool CreatingProject
        {
            get { return _creatingProject; }
            set
            {
                if (Set(nameof(CreatingProject), ref _creatingProject, value) && value && _project == null)
                {
                    Project = new Project();
                }
            }
        }

        public Project Project
        {
            get { return _project; }
            set { Set(nameof(Project), ref _project, value); }
        }

        /// <summary>
        /// The customer search of the order details (the companies list).
        /// </summary>
        public DedicatedSearchLookupViewModel<CompanyProfile> CustomerLookUpViewModel => _customerLookUpViewModel;

        /// <summary>
        /// The customer. A new customer clears a contact that is not one of its contacts.
        /// </summary>
        public CompanyProfile Customer
        {
            get { return _customer; }
            set
            {
                if (Set(nameof(Customer), ref _customer, value) && _orderTransactionContact != null)
                {
                    IEnumerable<Contact> contacts = value == null
                        ? Enumerable.Empty<Contact>()
                        : ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().GetContactsFromCompanyProfile(value);
                    if (contacts == null || contacts.All(contact => contact.Id != _orderTransactionContact.Id))
                    {
                        OrderTransactionContact = null;
                    }
                }
            }
        }

        public Employee SalesPerson
        {
            get { return _salesPerson; }
            set { Set(nameof(SalesPerson), ref _salesPerson, value); }
        }

        public Contact OrderTransactionContact
        {
            get { return _orderTransactionContact; }
            set { Set(nameof(OrderTransactionContact), ref _orderTransactionContact, value); }
        }

        public TransactionStatusBlockDetail SelectedTransactionStatusBlockDetail
        {
            get { return _selectedTransactionStatusBlockDetail; }
            set { Set(nameof(SelectedTransactionStatusBlockDetail), ref _selectedTransactionStatusBlockDetail, value); }
        }

        public Guid? SelectedTaxRateGroupId
        {
            get { return _selectedTaxRateGroupId; }
            set { Set(ref _selectedTaxRateGroupId, value, nameof(SelectedTaxRateGroupId)); }
        }

        /// <summary>
        /// The alias the phase nodes take (an item of the phase selection list).
        /// </summary>
        public ApplicationSelectionListItem PhaseName
        {
            get { return _phaseName; }
            set { Set(nameof(PhaseName), ref _phaseName, value); }
        }

        public ApplicationSelectionListItem LevelName
        {
            get { return _levelName; }
            set { Set(nameof(LevelName), ref _levelName, value); }
        }

        public ApplicationSelectionListItem ReleaseName
        {
            get { return _releaseName; }
            set { Set(nameof(ReleaseName), ref _releaseName, value); }
        }

        /// <summary>
        /// The sequence number the new project's reference takes; empty for none.
        /// </summary>
        public string ProjectSequenceNumber
        {
            get { return _projectSequenceNumber; }
            set { Set(nameof(ProjectSequenceNumber), ref _projectSequenceNumber, value ?? string.Empty); }
        }

        /// <summary>
        /// The name of the truss library the project's structures use.
        /// </summary>
        public string SelectedLibrary
        {
            get { return _selectedLibrary; }
            set { Set(nameof(SelectedLibrary), ref _selectedLibrary, value); }
        }

        /// <summary>
        /// The customer picked in the search; its sales person for the project's facility comes
        /// with it where the company block names one.
        /// </summary>
        private void SearchCustomerHandler(IEnumerable<CompanyProfile> selectedCustomers)
        {
            Customer = selectedCustomers?.FirstOrDefault();
            var blockRelationMBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            var salesPerson = blockRelationMBC.GetCompanyProfileBlockRelation(_customer, _project?.Facility)?.CompanyProfileBlockDetails?.SalesPerson;
            if (salesPerson != null)
            {
                SalesPerson = salesPerson;
            }
        }
    }
}
