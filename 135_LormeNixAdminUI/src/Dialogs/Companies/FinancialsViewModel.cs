/*
 * Supplies the financial section of a company profile dialog: selection lists, payment settings,
 * sales people and purchase order rules, all bound to one CompanyProfileBlockDetails object.
 * Initialize must run before anything else, because it stores the block relation and details that
 * every command handler and most properties read. For a new company it also fills default tax,
 * markup and discount groups, payment term, country and sales person. After that, the view's
 * commands write the user's choices back into the shared details object. When a setting is free
 * text, typed values are matched case-insensitively against the loaded lists. The payment term
 * list stays one collection instance, refreshed against freshly loaded terms whenever the
 * drop-down opens or MatchPaymentTermText runs.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Helpers;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Prism.Commands;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    /// <summary>
    /// Until Initialize runs, only the injected services and the six commands are set, so most
    /// properties are null and most handlers would throw.
    /// </summary>
    public sealed class FinancialsViewModel : EmptyViewModel
    {
        /// <summary>
        /// Both services are used only inside Initialize to load lists.
        /// </summary>
        private readonly InquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
        private readonly ISkilledEmployeeService _skilledEmployeeService;

        /// <summary>
        /// Each command is built once in the constructor, bound to a private handler, and exposed
        /// to the view as ICommand.
        /// </summary>
        private readonly DelegateCommand _manualPaymentTermChangedCommand;
        private readonly DelegateCommand<IdValuePair> _paymentTermChangedCommand;
        private readonly DelegateCommand _manualPaymentMethodChangedCommand;
        private readonly DelegateCommand<ApplicationSelectionListItem> _paymentMethodChangedCommand;
        private readonly DelegateCommand<Guid?> _paymentTermsDropDownOpenedCommand;
        private readonly DelegateCommand<object> _togglePurchaseOrderRequiredStateCommand;

        /// <summary>
        /// Set by Initialize; its ConfigurationBlock decides which organization's or block's lists
        /// are loaded, and the payment term handlers reuse it to reload terms.
        /// </summary>
        private CompanyProfileBlockRelation _companyProfileBlockRelation;
        /// <summary>
        /// Shared target that every handler writes into; null before Initialize.
        /// </summary>
        private CompanyProfileBlockDetails _companyProfileBlockDetails;

        /// <summary>
        /// A deferred Where query over ApplicationModel.Countries, so the registration filter is
        /// applied again on each enumeration.
        /// </summary>
        private IEnumerable<Country> _countries;

        private ICollectionView _salesPersonsView;
        private ICollectionView _salesAreasView;
        private ICollectionView _deliveryAreasView;
        private ICollectionView _paymentMethods;
        private ICollectionView _creditRatings;
        /// <summary>
        /// Unlike the other lists, this is a CompositeCollection built by the helper with an extra
        /// "" item added to the credit status items.
        /// </summary>
        private CompositeCollection _creditStatuses;
        private ICollectionView _relationshipRatings;
        private ICollectionView _issueMethods;
        private ICollectionView _taxGroups;
        private ICollectionView _markupGroups;
        private ICollectionView _discountGroups;
        /// <summary>
        /// Kept as the same instance after Initialize; the reload paths pass it to
        /// RefreshCollection as the target instead of replacing it.
        /// </summary>
        private ObservableCollection<IdValuePair> _paymentTerms;
        /// <summary>
        /// The status list offered to the view; SelectedOrderTransactionStatus is the entry that
        /// the purchase order toggle acts on.
        /// </summary>
        private List<IdValuePair> _availableOrderTransactionStatuses;
        private IdValuePair _selectedOrderTransactionStatus;
        private bool _hasModifyPermission;

        /// <summary>
        /// The constructor only stores services and creates commands; no data is loaded until
        /// Initialize.
        /// </summary>
        public FinancialsViewModel(InquiriesQuotesOrdersService inquiriesQuotesOrderService, ISkilledEmployeeService skilledEmployeeService)
        {
            _inquiriesQuotesOrdersService = inquiriesQuotesOrderService;
            _skilledEmployeeService = skilledEmployeeService;
            _manualPaymentTermChangedCommand = new DelegateCommand(ManualPaymentTermChanged);
            _paymentTermChangedCommand = new DelegateCommand<IdValuePair>(PaymentTermChanged);
            _manualPaymentMethodChangedCommand = new DelegateCommand(ManualPaymentMethodChanged);
            _paymentMethodChangedCommand = new DelegateCommand<ApplicationSelectionListItem>(PaymentMethodChanged);
            _paymentTermsDropDownOpenedCommand = new DelegateCommand<Guid?>(PaymentTermsDropDownOpened);
            _togglePurchaseOrderRequiredStateCommand = new DelegateCommand<object>(TogglePurchaseOrderRequiredState);
        }

        public CompanyProfileBlockDetails CompanyProfileBlockDetails
        {
            get { return _companyProfileBlockDetails; }
            set { SetObject(ref _companyProfileBlockDetails, value, nameof(CompanyProfileBlockDetails)); }
        }

        /// <summary>
        /// Read straight from the system setting on each access, with no change notification.
        /// </summary>
        public bool HideApplyTaxField
        {
            get { return ApplicationModel.SystemSetting.HideApplyTaxField; }
        }

        /// <summary>
        /// True when no country is set yet or the current country is registered; false only when
        /// the details hold an unregistered country. Needs the details object to be non-null.
        /// </summary>
        public bool EnableCountrySelector
        {
            get
            {
                return _companyProfileBlockDetails.Country == null ||
                       ApplicationModel.IsCountryRegistered(_companyProfileBlockDetails.Country.Name);
            }
        }

        /// <summary>
        /// Holds only registered countries, filtered in Initialize.
        /// </summary>
        public IEnumerable<Country> Countries
        {
            get { return _countries; }
        }

        public ICollectionView PaymentMethods
        {
            get { return _paymentMethods; }
            private set { SetObject(ref _paymentMethods, value, nameof(PaymentMethods)); }
        }

        /// <summary>
        /// Exposes the field directly with no setter; the view sees updates only through changes
        /// made inside the collection itself.
        /// </summary>
        public ObservableCollection<IdValuePair> PaymentTerms
        {
            get { return _paymentTerms; }
        }

        public ICollectionView CreditRatings
        {
            get { return _creditRatings; }
            private set { SetObject(ref _creditRatings, value, nameof(CreditRatings)); }
        }

        public CompositeCollection CreditStatuses
        {
            get { return _creditStatuses; }
            private set { SetObject(ref _creditStatuses, value, nameof(CreditStatuses)); }
        }

        public ICollectionView RelationshipRatings
        {
            get { return _relationshipRatings; }
            private set { SetObject(ref _relationshipRatings, value, nameof(RelationshipRatings)); }
        }

        public ICollectionView IssueMethods
        {
            get { return _issueMethods; }
            private set { SetObject(ref _issueMethods, value, nameof(IssueMethods)); }
        }

        public ICollectionView TaxGroups
        {
            get { return _taxGroups; }
            private set { SetObject(ref _taxGroups, value, nameof(TaxGroups)); }
        }

        public ICollectionView MarkupGroups
        {
            get { return _markupGroups; }
            private set { SetObject(ref _markupGroups, value, nameof(MarkupGroups)); }
        }

        public ICollectionView DiscountGroups
        {
            get { return _discountGroups; }
            private set { SetObject(ref _discountGroups, value, nameof(DiscountGroups));
            }
        }

        /// <summary>
        /// Holds the block's sales areas with a blank entity added first, sorted by Name in
        /// Initialize.
        /// </summary>
        public ICollectionView SaleDeliveryAreaCollectionView
        {
            get { return _salesAreasView; }
            private set { SetObject(ref _salesAreasView, value, nameof(SaleDeliveryAreaCollectionView)); }
        }

        public ICollectionView DeliveryAreaCollectionView
        {
            get { return _deliveryAreasView; }
            private set { SetObject(ref _deliveryAreasView, value, nameof(DeliveryAreaCollectionView)); }
        }

        /// <summary>
        /// Each assignment also adds an ascending FullName sort description to the view just
        /// stored.
        /// </summary>
        public ICollectionView SalesPersonListView
        {
            get { return _salesPersonsView; }
            private set
            {
                SetObject(ref _salesPersonsView, value, nameof(SalesPersonListView));
                SalesPersonListView.SortDescriptions.Add(new SortDescription(PropertyName<Employee>.Get(x => x.FullName), ListSortDirection.Ascending));
            }
        }

        public List<IdValuePair> AvailableOrderTransactionStatuses
        {
            get { return _availableOrderTransactionStatuses; }
            private set { SetObject(ref _availableOrderTransactionStatuses, value, nameof(AvailableOrderTransactionStatuses)); }
        }

        /// <summary>
        /// Must be non-null before TogglePurchaseOrderRequiredStateCommand runs, because the toggle
        /// reads its Id.
        /// </summary>
        public IdValuePair SelectedOrderTransactionStatus
        {
            get { return _selectedOrderTransactionStatus; }
            set { SetObject(ref _selectedOrderTransactionStatus, value, nameof(SelectedOrderTransactionStatus)); }
        }

        /// <summary>
        /// Uses Set, not SetObject like the other properties.
        /// </summary>
        public bool HasModifyPermission
        {
            get { return _hasModifyPermission; }
            set { Set(ref _hasModifyPermission, value); }
        }

        public ICommand ManualPaymentMethodChangedCommand
        {
            get { return _manualPaymentMethodChangedCommand; }
        }

        public ICommand PaymentMethodChangedCommand
        {
            get { return _paymentMethodChangedCommand; }
        }

        public ICommand ManualPaymentTermChangedCommand
        {
            get { return _manualPaymentTermChangedCommand; }
        }

        public ICommand PaymentTermChangedCommand
        {
            get { return _paymentTermChangedCommand; }
        }

        public ICommand TogglePurchaseOrderRequiredStateCommand
        {
            get { return _togglePurchaseOrderRequiredStateCommand; }
        }

        public ICommand PaymentTermsDropDownOpenedCommand
        {
            get { return _paymentTermsDropDownOpenedCommand; }
        }

        /// <summary>
        /// Steps are ordered: the details object must be assigned before any defaults are written
        /// into it, and the tax, markup and discount views must be loaded before the new-company
        /// block reads their sources. The ConfigurationBlock is cast with as, so a block of another
        /// type reaches the services as null.
        /// </summary>
        public void Initialize(CompanyProfileBlockRelation companyProfileBlockRelation, bool hasModifyPermission, bool isNewCompany)
        {
            _companyProfileBlockRelation = companyProfileBlockRelation;
            HasModifyPermission = hasModifyPermission;
            CompanyProfileBlockDetails = _companyProfileBlockRelation.CompanyProfileBlockDetails;
            TaxGroups = _inquiriesQuotesOrdersService.GetActiveTaxRateGroupsWithBlankItem(_companyProfileBlockRelation.ConfigurationBlock.Organization);
            MarkupGroups = _inquiriesQuotesOrdersService.GetActiveMarkupGroupsWithBlankItem(_companyProfileBlockRelation.ConfigurationBlock.Organization);
            DiscountGroups = _inquiriesQuotesOrdersService.GetActiveDiscountGroupsWithBlankItem(_companyProfileBlockRelation.ConfigurationBlock.Organization);


            // Takes the first CollectionContainer in each view's source and picks its first item
            // with IsDefault set. For example, if the container holds groups A and B and only B is
            // default, TaxGroup becomes B. If there is no container or no default item, the field
            // is set to null.
            if (isNewCompany)
            {
                _companyProfileBlockDetails.TaxGroup = TaxGroups.SourceCollection.OfType<CollectionContainer>().FirstOrDefault()?.Collection.OfType<TaxRateGroup>().FirstOrDefault(trg => trg.IsDefault);
                _companyProfileBlockDetails.MarkupGroup = MarkupGroups.SourceCollection.OfType<CollectionContainer>().FirstOrDefault()?.Collection.OfType<RateGroup>().FirstOrDefault(rg => rg.IsDefault);
                _companyProfileBlockDetails.DiscountGroup = DiscountGroups.SourceCollection.OfType<CollectionContainer>().FirstOrDefault()?.Collection.OfType<RateGroup>().FirstOrDefault(rg => rg.IsDefault);
            }

            // The issue method, credit rating and relationship rating lists all come from the same
            // call with a different category, each with a blank item.
            IssueMethods = _inquiriesQuotesOrdersService.GetApplicationSelectionListItemWithBlankItem(_companyProfileBlockRelation.ConfigurationBlock as ConfigurationBlock, ApplicationSelectionListCategoryType.CompanyProfileIssueMethod);

            CreditStatuses = CollectionWithAdditionalItemHelper.CreateCompositeCollectionWithAdditionalItem(_inquiriesQuotesOrdersService.GetApplicationSelectionListItems(_companyProfileBlockRelation.ConfigurationBlock as ConfigurationBlock, ApplicationSelectionListCategoryType.CreditStatus), "");
            CreditRatings = _inquiriesQuotesOrdersService.GetApplicationSelectionListItemWithBlankItem(_companyProfileBlockRelation.ConfigurationBlock as ConfigurationBlock, ApplicationSelectionListCategoryType.CustomerCreditRating);
            RelationshipRatings = _inquiriesQuotesOrdersService.GetApplicationSelectionListItemWithBlankItem(_companyProfileBlockRelation.ConfigurationBlock as ConfigurationBlock, ApplicationSelectionListCategoryType.CustomerRelationshipRating);
            // The same manager instance supplies both the term name list and the default term
            // lookup below.
            PaymentTermManagerBC paymentTermManager = ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>();
            _paymentTerms = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(paymentTermManager.GetActivePaymentTermNamesByBlock(_companyProfileBlockRelation.ConfigurationBlock as ConfigurationBlock));

            // The first active term marked IsDefault gives both the id and the text, taken from
            // Description. With no default term, both fields keep their current values.
            if (isNewCompany)
            {
                PaymentTerm defaultPaymentTerm = paymentTermManager.GetActivePaymentTermsByBlock(_companyProfileBlockRelation.ConfigurationBlock as ConfigurationBlock).FirstOrDefault(pt => pt.IsDefault);
                if (defaultPaymentTerm != null)
                {
                    _companyProfileBlockDetails.PaymentTermId = defaultPaymentTerm.Id;
                    _companyProfileBlockDetails.PaymentTermText = defaultPaymentTerm.Description;
                }
            }

            _countries = ApplicationModel.Countries.Where(c => ApplicationModel.IsCountryRegistered(c.Name));
            // Runs only when no country is set. Single throws InvalidOperationException unless
            // exactly one registered country is marked IsDefault.
            if (_companyProfileBlockDetails.Country == null)
                _companyProfileBlockDetails.Country = _countries.Single(x => x.IsDefault);

            // Payment methods are loaded by category only, not by configuration block, and wrapped
            // in a ListCollectionView.
            PaymentMethods = new ListCollectionView(_inquiriesQuotesOrdersService.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.MethodOfPayment));

            // In list mode, the Value of the item matching the stored PaymentMethod is copied into
            // ManualPaymentMethod, so the text field shows the same name. The first match found by
            // HasSameIdentity wins, and nothing changes when PaymentMethod is null or nothing
            // matches.
            if (ApplicationModel.SystemSetting.IsMethodOfPaymentList)
            {
                if(_paymentMethods != null)
                {
                    foreach (ApplicationSelectionListItem paymentMethod in _paymentMethods)
                    {
                        if (_companyProfileBlockDetails.PaymentMethod != null && ManagerBCHelper.HasSameIdentity(_companyProfileBlockDetails.PaymentMethod, paymentMethod))
                        {
                            _companyProfileBlockDetails.ManualPaymentMethod = paymentMethod.Value;
                            break;
                        }
                    }
                }
                
            }

            // The blank entity is added before the block's sales areas, giving the view an empty
            // choice. The delivery area view below gets no blank entity.
            var availableSaleAreas = new EntityCollection<SalesDeliveryArea>();
            CompanyProfileManagerBC.AddBlankEntity(availableSaleAreas);
            var salesDeliveryAreaManager = ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC, SalesDeliveryArea>();
            availableSaleAreas.AddRange(salesDeliveryAreaManager.GetSalesAreaByBlock(_companyProfileBlockRelation.ConfigurationBlock));
            SaleDeliveryAreaCollectionView = CollectionViewSource.GetDefaultView(availableSaleAreas);
            SaleDeliveryAreaCollectionView.SortDescriptions.Add(new SortDescription(PropertyName<SalesDeliveryArea>.Get(x=>x.Name), ListSortDirection.Ascending));

            DeliveryAreaCollectionView = CollectionViewSource.GetDefaultView(salesDeliveryAreaManager.GetDeliveryAreasByConfigurationBlock(_companyProfileBlockRelation.ConfigurationBlock));
            DeliveryAreaCollectionView.SortDescriptions.Add(new SortDescription(PropertyName<SalesDeliveryArea>.Get(x => x.Name), ListSortDirection.Ascending));

            // Sales people are employees of the operating company with the sales skill, not
            // employees filtered by this profile's block. A blank entity again comes first.
            var availableSalesPersons = new EntityCollection<Employee>();
            CompanyProfileManagerBC.AddBlankEntity(availableSalesPersons);
            availableSalesPersons.AddRange(_skilledEmployeeService.GetSkilledEmployeesFromOrganization(ApplicationModel.OperatingCompany, SystemSelectionListItemIds.SkillsSales));

            // For a new company, picks the first default employee whose facility belongs to the
            // same company configuration block as this profile. For example, if two employees are
            // default and only the second one's facility maps to this block's Id, the second is
            // chosen. If none match, SalesPerson stays unchanged.
            if (isNewCompany)
            {
                foreach (Employee salesPerson in availableSalesPersons.Where(e => e.IsDefault))
                {
                    if (_companyProfileBlockRelation.ConfigurationBlock.Id == ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(salesPerson.FacilityId).Id)
                    {
                        _companyProfileBlockDetails.SalesPerson = salesPerson;
                        break;
                    }
                }
            }

            // Keeps an already assigned sales person selectable when the collection's Contains
            // does not find them among the loaded employees.
            if (_companyProfileBlockDetails.SalesPerson != null && !availableSalesPersons.Contains(_companyProfileBlockDetails.SalesPerson))
                availableSalesPersons.Add(_companyProfileBlockDetails.SalesPerson);


            // Assigning through the property also applies the FullName sort.
            SalesPersonListView = CollectionViewSource.GetDefaultView(availableSalesPersons);

            AvailableOrderTransactionStatuses = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().GetAllActiveStatusIdsAndNames();

        }

        /// <summary>
        /// Acts only when payment terms are free text. The stored text must be non-null because it
        /// is trimmed. Each non-matching entry checked before a match sets the id to null, so
        /// typing " net 30 " against an entry "Net 30" assigns that entry's Id, while text with no
        /// match leaves the id null. An empty list leaves the id untouched.
        /// </summary>
        private void ManualPaymentTermChanged()
        {
            if (!ApplicationModel.SystemSetting.IsTermsOfPaymentList)
            {
                var chosenPaymentTerm = _companyProfileBlockDetails.PaymentTermText.Trim();

                foreach (var identifiedValuePair in _paymentTerms)
                {
                    if (string.Compare(identifiedValuePair.Value, chosenPaymentTerm, true) == 0)
                    {
                        _companyProfileBlockDetails.PaymentTermId = identifiedValuePair.Id;
                        return;
                    }
                    _companyProfileBlockDetails.PaymentTermId = null;
                }
            }
        }

        /// <summary>
        /// A null pair is ignored. A pair with Guid.Empty is treated as the blank choice and clears
        /// both the id and the text. Any other pair copies its Id and Value.
        /// </summary>
        private void PaymentTermChanged(IdValuePair pair)
        {
            if (pair == null)
            {
                return;
            }
            if (pair.Id == Guid.Empty)
            {
                _companyProfileBlockDetails.PaymentTermId = null;
                _companyProfileBlockDetails.PaymentTermText = null;
            }
            else
            {
                _companyProfileBlockDetails.PaymentTermId = pair.Id;
                _companyProfileBlockDetails.PaymentTermText = pair.Value;
            }
        }

        /// <summary>
        /// Reloads the active term names for the block into the existing collection, then rewrites
        /// the text from the entry whose Id equals selectedId. A null selectedId never equals a
        /// Guid, so the text is left as it was.
        /// </summary>
        private void PaymentTermsDropDownOpened(Guid? selectedId)
        {
            var availableTermsOfPayment = CollectionWithAdditionalItemHelper
                .CreateObservableIdValuePairCollectionWithAddtionalItem(
                    ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>().GetActivePaymentTermNamesByBlock(_companyProfileBlockRelation
                        .ConfigurationBlock as ConfigurationBlock));
                
            CollectionWithAdditionalItemHelper.RefreshCollection(availableTermsOfPayment, _paymentTerms);

            var selectedTerm = _paymentTerms.FirstOrDefault(p => p.Id == selectedId);

            if (selectedTerm != null)
            {
                _companyProfileBlockDetails.PaymentTermText = selectedTerm.Value;
            }
        }

        /// <summary>
        /// Works like ManualPaymentTermChanged, but for payment methods and only when they are free
        /// text. A match sets both PaymentMethod and PaymentMethodId, and a matched item with
        /// Guid.Empty stores a null id. Each non-matching item checked before a match clears both.
        /// ManualPaymentMethod must be non-null, and Initialize must have filled _paymentMethods.
        /// </summary>
        private void ManualPaymentMethodChanged()
        {
            if (!ApplicationModel.SystemSetting.IsMethodOfPaymentList)
            {
                var chosenPaymentMethod = _companyProfileBlockDetails.ManualPaymentMethod;
                chosenPaymentMethod = chosenPaymentMethod.Trim();

                foreach (ApplicationSelectionListItem paymentMethod in _paymentMethods)
                {
                    if (string.Compare(paymentMethod.Value, chosenPaymentMethod, true) == 0)
                    {
                        _companyProfileBlockDetails.PaymentMethod = paymentMethod;
                        _companyProfileBlockDetails.PaymentMethodId = paymentMethod.Id == Guid.Empty ? (Guid?)null : paymentMethod.Id;
                        return;
                    }
                    _companyProfileBlockDetails.PaymentMethod = null;
                    _companyProfileBlockDetails.PaymentMethodId = null;
                }
            }
        }

        /// <summary>
        /// A null item is ignored; otherwise only PaymentMethod is assigned, and PaymentMethodId is
        /// not touched here.
        /// </summary>
        private void PaymentMethodChanged(ApplicationSelectionListItem paymentMethod)
        {
            if (paymentMethod != null)
            {
                _companyProfileBlockDetails.PaymentMethod = paymentMethod;
            }
        }

        /// <summary>
        /// Does nothing in list mode or when no term id is stored, including when the details
        /// object is still null. Otherwise it reloads the block's active terms into _paymentTerms
        /// and copies the name of the entry with the stored id into PaymentTermText. Entries with
        /// Guid.Empty are skipped, and if no entry matches, the text stays unchanged.
        /// </summary>
        internal void MatchPaymentTermText()
        {
            if (ApplicationModel.SystemSetting.IsTermsOfPaymentList ||
                _companyProfileBlockDetails?.PaymentTermId is null)
                return;
            
            var availableTermsOfPayment = CollectionWithAdditionalItemHelper
                .CreateObservableIdValuePairCollectionWithAddtionalItem(
                    ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>().GetActivePaymentTermNamesByBlock(_companyProfileBlockRelation
                        .ConfigurationBlock as ConfigurationBlock));
            
            CollectionWithAdditionalItemHelper.RefreshCollection(availableTermsOfPayment, _paymentTerms);

            foreach (var term in _paymentTerms)
            {
                if (term.Id != Guid.Empty && term.Id == _companyProfileBlockDetails.PaymentTermId)
                {
                    _companyProfileBlockDetails.PaymentTermText = term.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// The parameter must be a boxed bool, or the cast throws. The existing status is looked up
        /// by Id. Checking adds the status fetched from the manager only when it is absent, and
        /// unchecking removes it only when present, so repeated toggles never add duplicates or
        /// remove twice.
        /// </summary>
        private void TogglePurchaseOrderRequiredState(object parameter)
        {
            bool state = (bool)parameter;

            var statusExist = _companyProfileBlockDetails.RequiredPurchaseOrderStatuses.FirstOrDefault(ot => ot.Id == _selectedOrderTransactionStatus.Id);

            if (state && statusExist == null)
            {
                var orderTransactionManager = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>();
                var selectedStatus = orderTransactionManager.Get(_selectedOrderTransactionStatus.Id);
                _companyProfileBlockDetails.GetRequiredPurchaseOrderStatuses().Add(selectedStatus);
            }
            else if (!state && statusExist != null)
            {
                _companyProfileBlockDetails.GetRequiredPurchaseOrderStatuses().Remove(statusExist);
            }
        }

        /// <summary>
        /// Raises OnPropertyChanged for CompanyProfileBlockDetails, so bindings that read through
        /// the details object evaluate again.
        /// </summary>
        internal void RefreshPurchaseOrderRequiredStates()
        {
            OnPropertyChanged(() => CompanyProfileBlockDetails);
        }
    }
}
