/*
 * Backs a dialog that settles the customer of an order transaction, letting the user either keep
 * ("Copy") the transaction's current customer or pick another one through the dedicated customer
 * search. Callers pass the transaction to Initialize, which resolves the owning project from its
 * cached copy, and set DestinationFacility to scope the search. The option command toggles
 * IsSelectCustomer, and the search callback fills SelectedCompanyProfile. OK either writes the
 * chosen Id onto the transaction or keeps a clone of the existing customer, and IsOk tells the
 * caller which button closed the dialog.
 */
using System.Windows.Input;
using System.Collections.Generic;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using LormeNix.Admin.UI.Services;
namespace LormeNix.Projects.UI.Dialogs
{
    public class AssociateCustomerSelectionViewModel : EmptyViewModel
    {
        private readonly DedicatedSearchService _dedicatedSearchService;
        private OrderTransaction _orderTransaction;
        private bool _isOk;

        private DelegateCommand<object> _cancelCommand;
        private DelegateCommand<object> _okCommand;
        private DelegateCommand<object> _optionChangedCommand;

        private readonly DelegateCommand _selectCustomerCommand;
        // In case user select to SELECT customer
        private bool _isSelectCustomer;
        private Project _project;
        private CompanyProfile _selectedCompanyProfile;
        private Facility _destinationFacility;
        public Facility DestinationFacility
        {
            get => _destinationFacility;
            set => _destinationFacility = value;
        }
        public ICommand SelectCustomerCommand => _selectCustomerCommand;

        public CompanyProfile SelectedCompanyProfile
        {
            get => _selectedCompanyProfile;
            set
            {
                if (_selectedCompanyProfile != value)
                {
                    _selectedCompanyProfile = value;
                    OnPropertyChanged("SelectedCompanyProfile");
                }
            }
        }

        public Project Project => _project;

        public DelegateCommand<object> OptionChangedCommand
        {
            get
            {
                // Commands are created on first read and cached, so bindings always receive the
                // same instance.
                _optionChangedCommand ??= new DelegateCommand<object>(OnOptionChangedCommand);
                return _optionChangedCommand;
            }
        }
        public bool IsSelectCustomer
        {
            get => _isSelectCustomer;
            set
            {
                if (_isSelectCustomer != value)
                {
                    _isSelectCustomer = value;
                    OnPropertyChanged("IsSelectCustomer");
                }
            }
        }

        public DelegateCommand<object> OkCommand
        {
            get
            {
                _okCommand ??= new DelegateCommand<object>(OnOkCommand);
                return _okCommand;
            }
        }

        public DelegateCommand<object> CancelCommand
        {
            get
            {
                _cancelCommand ??= new DelegateCommand<object>(OnCancelCommand);
                return _cancelCommand;
            }
        }

        public bool IsOk => _isOk;

        public OrderTransaction OrderTransaction
        {
            get => _orderTransaction;
            set
            {
                if (_orderTransaction != value)
                {
                    _orderTransaction = value;
                    OnPropertyChanged("OrderTransaction");
                }
            }
        }

        public string MessageContent => Resource.MoveOT_AssociateCustomerDoesNotExisted;

        public AssociateCustomerSelectionViewModel(DedicatedSearchService dedicatedSearchService)
        {
            _dedicatedSearchService = dedicatedSearchService;
            // The search uses whatever DestinationFacility holds when the command executes, and
            // its results come back through SearchCustomerHandler.
            _selectCustomerCommand = new DelegateCommand(() =>
            {
                _dedicatedSearchService.SearchCustomers(DestinationFacility, SearchCustomerHandler);
            });
        }


        public void Initialize(OrderTransaction orderTransaction)
        {
            // Fields are written directly, so no PropertyChanged fires here for OrderTransaction
            // or SelectedCompanyProfile; with a null transaction, _project keeps its earlier
            // value.
            _orderTransaction = orderTransaction;
            _selectedCompanyProfile = null;
            if (_orderTransaction != null)
            {
                // The project is resolved from the cached order transaction found by Id, not from
                // the instance passed in.
                var cacheOT = EntityCacheFactory.Instance
                    .GetCache<OrderTransaction>()
                    .GetValue(_orderTransaction.Id);
                _project = ManagerBCMapper.Instance
                    .GetManagerBC<ProjectManagerBC, Project>()
                    .GetProjectByOrderTransaction(cacheOT);
            }
        }

        private void SearchCustomerHandler(List<CompanyProfile> companyProfiles)
        {
            // Only the first returned profile is used; the handler expects the list to hold at
            // least one entry.
            SelectedCompanyProfile = companyProfiles[0];
        }
        private void OnOptionChangedCommand(object parameter)
        {
            // The parameter is cast, so it must be a string or null; the comparisons are
            // case-sensitive, and any value other than "Copy" or "Select" is ignored.
            string option = (string)parameter;
            if (!string.IsNullOrEmpty(option))
            {
                if (option == "Copy")
                {
                    // Copy drops any earlier search result and leaves select mode.
                    SelectedCompanyProfile = null;
                    IsSelectCustomer = false;
                }
                else if (option == "Select")
                {
                    IsSelectCustomer = true;
                }
            }
        }

        private void OnCancelCommand(object parameter)
        {
            // Cancel records false before closing so the caller can tell it apart from OK.
            _isOk = false;
            OnRequestClose();
        }

        private void OnOkCommand(object paramater)
        {
            _isOk = true;

            // In select mode, a missing profile shows an error and returns before OnRequestClose,
            // leaving the dialog open.
            if (IsSelectCustomer)
            {
                if (SelectedCompanyProfile != null)
                {
                    // Setting the data user selected
                    OrderTransaction.CustomerId = SelectedCompanyProfile.Id;
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage("Please choose customer for Order Transaction", null);
                    return;
                }
            }
            else
            {
                // On the copy path, the transaction's current customer is loaded by its
                // CustomerId, and the clone is stored in the field without raising
                // PropertyChanged; callers read it from SelectedCompanyProfile once the dialog
                // closes.
                CompanyProfile orderCustomer = ManagerBCMapper.Instance
                    .GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()
                    .Get(OrderTransaction.CustomerId, null, false);
                _selectedCompanyProfile = orderCustomer.Clone() as CompanyProfile;
            }

            OnRequestClose();
        }
    }
}
