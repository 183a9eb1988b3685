/*
 * Builds and maintains vendor view models for the companies associated with an order transaction
 * or structure. It keeps each associated company's SortOrder equal to its list position and merges
 * or strips company and contact notes in the parent's summary note. It also opens modal dialogs
 * owned by the active window, handles reference numbering for orders and checks customer credit
 * limits. CreateVendorList and CreateVendorViewModels are iterators, so their work, including
 * adding associated companies, updating notes and renumbering, only happens as the caller
 * enumerates them. The company type list is loaded once on first use and shared by every vendor
 * view model created afterwards.
 */
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Shared;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Quoting;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Orders;
using LormeNix.Projects.UI.Quotes;
using LormeNix.Fusion.Resources;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WinForms = System.Windows.Forms;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Services
{
    public sealed class InquiriesQuotesOrdersService : DialogService, IInquiriesQuotesOrdersService
    {
        private readonly IUnityContainer _container;
        private readonly CommonFunctionService _commonFunctionService;
        /// <summary>
        /// Filled lazily by the first call to CreateVendorList or CreateVendorViewModels and reused
        /// after that; nothing in this class reloads it.
        /// </summary>
        private  List<ApplicationSelectionListItem> _companyTypes;

        /// <summary>
        /// Manager objects come from the ManagerBCMapper singleton when the instance is created,
        /// not from the injected Unity container.
        /// </summary>
        private readonly CompanyProfileManagerBC _companyProfileMBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>();
        private readonly ContactManagerBC _contactManagerBC = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>();
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

        public InquiriesQuotesOrdersService(IUnityContainer container, CommonFunctionService commonFunctionService)
        {
            _container = container;
            _commonFunctionService = commonFunctionService;
        }

        /// <summary>
        /// Iterator that yields one view model per associated company in ascending SortOrder,
        /// pairing each with its company model by CompanyProfilesId and giving it a freshly built
        /// contact list.
        /// </summary>
        public IEnumerable<VendorViewModel> CreateVendorList(IEnumerable<AssociatedCompany> associatedCompanies, IEnumerable<CompanyProfileModel> companyProfileModels)
        {
            if (_companyTypes == null)
            {
                _companyTypes = GetCompanyTypes().ToList();
            }

            foreach (AssociatedCompany associatedCompany in associatedCompanies.OrderBy(ac => ac.SortOrder))
            {
                // First throws InvalidOperationException if an associated company has no matching
                // company model, which stops the enumeration at that point.
                var company = companyProfileModels.First(c => c.CompanyProfilesId == associatedCompany.CompanyProfilesId);
                var contactList = RefreshContacts(company);
                VendorViewModel vendorViewModel = new VendorViewModel(associatedCompany, company, _companyTypes, contactList);
                // Guid.Empty matches the blank placeholder entry that RefreshContacts puts first,
                // so a company without a contact shows the empty choice.
                vendorViewModel.SelectedContactId = associatedCompany.ContactId ?? Guid.Empty;
                yield return vendorViewModel;
            }
        }

        /// <summary>
        /// After the edit dialog returns, the company is read back from the entity cache. Type ids
        /// are refreshed on every vendor that shares the company, but contacts are rebuilt only for
        /// the vendor that was edited. If the cache has no entry, nothing is refreshed.
        /// </summary>
        public void EditCompanyProfile(IEnumerable<VendorViewModel> vendorCollection, VendorViewModel vendor, Facility facility)
        {
            _commonFunctionService.OpenEditCompanyProfileDialog(vendor.Company.CompanyProfilesId, facility);
            CompanyProfile cachedCompany = EntityCacheFactory.Instance.GetCache<CompanyProfile>().GetValue(vendor.Company.CompanyProfilesId);

            if (cachedCompany != null)
            {
                RefreshCompanyTypes(vendorCollection, cachedCompany);
                // The rebuilt list preselects vendor.Company.AssignedContactId, or the blank entry
                // when it is null.
                vendor.Contacts = RefreshContacts(vendor.Company);
            }
        }

        /// <summary>
        /// The old contact's note is removed before the new contact's note is appended. Company is
        /// passed as null, so only contact notes are touched. Either step is skipped when its
        /// contact is absent.
        /// </summary>
        public void UpdateContactNote(CacheableEntity parent, AssociatedCompany associatedCompany, ContactModel newContactModel)
        {
            if (associatedCompany.ContactId.HasValue)
            {
                var contact = _contactManagerBC.Get(associatedCompany.ContactId.Value);
                UpdateNote(parent, null, contact, true);
            }
            if (newContactModel != null)
            {
                var contact = _contactManagerBC.Get(newContactModel.ContactId);
                UpdateNote(parent, null, contact, false);
            }
        }

        /// <summary>
        /// Dispatches on the parent's runtime type. An OrderTransaction uses the company note of
        /// the order summary type, and a Structure uses the company's default note. In both cases
        /// the company note is applied first and the contact note second, and each only when its
        /// add-to-job flag is set. A null parent, a null summary note or any other parent type
        /// leaves everything unchanged.
        /// </summary>
        public void UpdateNote(CacheableEntity parent, CompanyProfile company, Contact contact, bool isRemove)
        {
            if (parent == null)
            {
                return;
            }
            if (parent is OrderTransaction orderTransaction && orderTransaction.OTSummaryNote != null)
            {
                CompanyProfileNote companyNote = company?.GetNote(SystemSelectionListItemIds.OrderNoteTypeSummary);
                if (companyNote != null && companyNote.AddNoteToJob)
                {
                    // The source note goes first and the summary note second. Removing strips the
                    // note's blocks out of the summary, and adding appends them to it.
                    orderTransaction.OTSummaryNote.Note = isRemove ? 
                        FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(companyNote.Note, orderTransaction.OTSummaryNote.Note) : 
                        FlowDocumentXmlHandler.AppendFlowDocument(companyNote.Note, orderTransaction.OTSummaryNote.Note);
                }
                if (contact != null && contact.AddNotesToJob)
                {
                    orderTransaction.OTSummaryNote.Note = isRemove ? 
                        FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(contact.Note, orderTransaction.OTSummaryNote.Note) : 
                        FlowDocumentXmlHandler.AppendFlowDocument(contact.Note, orderTransaction.OTSummaryNote.Note);
                }

            }
            else if (parent is Structure structure && structure.StructureSummaryNote != null)
            {
                // Structures take the company's default note rather than a note of a specific
                // type.
                CompanyProfileNote companyNote = company?.GetDefaultNote();
                if (companyNote != null && companyNote.AddNoteToJob)
                {
                    structure.StructureSummaryNote.Note = isRemove ? 
                        FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(companyNote.Note, structure.StructureSummaryNote.Note) : 
                        FlowDocumentXmlHandler.AppendFlowDocument(companyNote.Note, structure.StructureSummaryNote.Note);
                }

                if (contact != null && contact.AddNotesToJob)
                {
                    structure.StructureSummaryNote.Note = isRemove ? 
                        FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(contact.Note, structure.StructureSummaryNote.Note) : 
                        FlowDocumentXmlHandler.AppendFlowDocument(contact.Note, structure.StructureSummaryNote.Note);
                }

            }
            
       }
    
       // Create a view model collection for the list of selected companies
        public IEnumerable<VendorViewModel> CreateVendorViewModels(IEnumerable<CompanyProfile> selectedCompanies, CacheableEntity parent, IList<AssociatedCompany> associatedCompanies, Facility facility)
        {
            //Checking the value of selected companies will help to determine the flow for orders or quotes.
            if (selectedCompanies!= null && associatedCompanies != null && parent != null)
            {
                // A null facility ends the sequence before any company is added, so
                // associatedCompanies and the notes stay untouched.
                if (facility == null)
                {
                    yield break;
                }
                if (_companyTypes == null)
                {
                    _companyTypes = GetCompanyTypes().ToList();
                }
                // Each company adds one AssociatedCompany and changes the parent's note as the
                // iteration reaches it, so a caller that stops enumerating early applies only part
                // of the selection.
                foreach (CompanyProfile company in selectedCompanies)
                {
                    var vendorGroup = company.Types.Where(listItem => listItem.ApplicationSelectionListItemType != ApplicationSelectionListItemType.CompanyGroup).Select(listItem => listItem.Value).FirstOrDefault(); // A company could have multiple groups assigned, but we only want one.
                    // The main contact may be null; ContactId is then null, and the view model
                    // selects the blank contact entry.
                    Contact mainContact = CompanyProfileBlockDetailsManagerBC.GetMainContact(company, facility);
                    AssociatedCompany associatedCompany = new AssociatedCompany()
                    {
                        CompanyProfilesId = company.Id,
                        ContactId = mainContact?.Id,
                        ParentId = parent.Id,
                        Type = vendorGroup
                    };
                    

                    // New entries are appended to the end of the caller's list, after any existing
                    // ones.
                    associatedCompanies.Add(associatedCompany);
                    // We need the company summary note to be added into the job while the transaction creates the OT
                    UpdateNote(parent, company, mainContact, false);

                    // The model is built from the profile in hand instead of being fetched.
                    // AssignedContactId carries the main contact so that RefreshContacts
                    // preselects it.
                    CompanyProfileModel companyModel = new CompanyProfileModel()
                    {
                        CompanyProfilesId = company.Id,
                        Name = company.Name,
                        EmailAddress = company.MainEmailAddress,
                        PhoneNumber = company.MainPhoneNumber,
                        AssignedContactId = associatedCompany.ContactId,
                        ServiceType = vendorGroup
                    };
                    // Every type id is copied, including CompanyGroup items that were excluded
                    // when ServiceType was chosen.
                    companyModel.CompanyTypeIds.AddRange(company.Types.Select(type => type.Id));
                    var contactList = RefreshContacts(companyModel);
                    //A vendorViewModel is a separate view model itself, when converted from the model, it requires adding the new observable collection, it is convenient to handle in this function than return a list of converted viewmodels to quoting
                    VendorViewModel vendorViewModel = new VendorViewModel(associatedCompany, companyModel, _companyTypes, contactList);
                    vendorViewModel.SelectedContactId = associatedCompany.ContactId ?? Guid.Empty;
                    yield return vendorViewModel;
                }
                // Renumbers the whole list so that SortOrder equals position, for example existing
                // [A, B] plus new C and D gives 0, 1, 2, 3. This runs only after the last vendor
                // has been yielded, so stopping early leaves the new entries unnumbered.
                associatedCompanies.ToList().ForEach(ac => ac.SortOrder = associatedCompanies.IndexOf(ac));
            }

        }

        /// <summary>
        /// Finds the associated company by Id, removes it, strips its company and contact notes
        /// from the parent's summary and renumbers the rest. Removing B from [A, B, C] gives A 0
        /// and C 1. If no Id matches, nothing changes.
        /// </summary>
        public void RemoveVendorViewModel(VendorViewModel vendor, IList<AssociatedCompany> associatedCompanies, CacheableEntity parent)
        {
            if (vendor == null || associatedCompanies == null)
            {
                return;
            }

            AssociatedCompany associatedCompany = associatedCompanies.FirstOrDefault(ac => ac.Id == vendor.AssociatedCompany.Id);
            if (associatedCompany != null)
            {
                associatedCompanies.Remove(associatedCompany);

                // The company and contact are reloaded through the managers so that their notes
                // and flags are available for removal.
                CompanyProfile company = _companyProfileMBC.Get(associatedCompany.CompanyProfilesId);
                Contact contact = null;
                if (associatedCompany.ContactId.HasValue)
                {
                    contact = _contactManagerBC.Get(associatedCompany.ContactId.Value);
                }
                UpdateNote(parent, company, contact, true);

                associatedCompanies.ToList().ForEach(ac => ac.SortOrder = associatedCompanies.IndexOf(ac));
            }
        }

        /// <summary>
        /// ObservableCollection.Move takes the item out at indexA and inserts it at indexB, so the
        /// items in between shift by one. [A, B, C] with Move(0, 2) becomes [B, C, A], and
        /// SortOrders become B 0, C 1, A 2. Indexes out of range throw ArgumentOutOfRangeException.
        /// </summary>
        public void SwapVendorOrder(ObservableCollection<VendorViewModel> vendors, int indexA, int indexB)
        {
            vendors.Move(indexA, indexB);
            vendors.ToList().ForEach(vendor => vendor.AssociatedCompany.SortOrder = vendors.IndexOf(vendor));
        }

        /// <summary>
        /// Limits the search to active employees of the home facility and closes the window as soon
        /// as a result is selected. The selection is read once ShowDialog returns.
        /// </summary>
        public IEnumerable<Employee> ShowSearchEmployeeDialog()
        {
            DedicatedSearchWindow window = new DedicatedSearchWindow();
            DedicatedSearchQuery searchQuery = new DedicatedSearchQuery(DedicatedSearchType.ActiveEmployee, Resource.DedicatedSearch_ListOfActiveEmployees);
            searchQuery.FilterCriteria.Add(_facilityManagerBC.GetHomeFacility().Id);

            DedicatedSearchViewModel<Employee> viewModel = _container.Resolve<DedicatedSearchViewModel<Employee>>();
            viewModel.Initialize(searchQuery, null);
            viewModel.ResultDataSelected += (sender, e) => viewModel.CloseView(); 
            window.ViewModel = viewModel;

            window.Owner = FindActiveWindow();
            window.ShowDialog();

            return viewModel.SelectedObjects;
        }

        /// <summary>
        /// The caller's handler is attached before Initialize and receives the selected results,
        /// and this method returns nothing. Unlike the employee search, nothing here closes the
        /// window on selection. The commands container lets companies be created or edited under
        /// the given facility.
        /// </summary>
        public void ShowSearchCompanyProfileDialog(Facility facility, SelectedEventHandler selectedEventHandler)
        {
            DedicatedSearchWindow window = new DedicatedSearchWindow();
            
            DedicatedSearchQuery query = new DedicatedSearchQuery(DedicatedSearchType.CompanyProfile, Resource.DedicatedSearch_ListOfOtherTypeCompanies);
            query.AddConfigurationBlockCriteria(facility);

            DedicatedSearchViewModel<CompanyProfile> viewModel = _container.Resolve<DedicatedSearchViewModel<CompanyProfile>>();
            viewModel.ResultDataSelected += selectedEventHandler;

            CreateNewAndEditCompanyCommandsContainer commandsContainer = _container.Resolve<CreateNewAndEditCompanyCommandsContainer>();
            commandsContainer.Organization = facility;

            viewModel.Initialize(query, commandsContainer);
            window.ViewModel = viewModel;

            window.Owner = FindActiveWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Only a true result with an existing ProductScheme copies the pattern name and XML back
        /// into the order. A false or null result leaves the order unchanged, and the raw dialog
        /// result is returned either way.
        /// </summary>
        public bool? ShowRequestedProductsDialog(OrderTransaction orderTransaction, Project project)
        {
            var window = _container.Resolve<RequestedProductsWindow>();
            window.ViewModel.Initialize(orderTransaction, project);
            window.Owner = FindActiveWindow();
            var dialogResult = window.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value && orderTransaction.ProductScheme != null)
            {
                orderTransaction.ProductScheme.Name = window.ViewModel.ProductsPatternUCViewModel.ProductsPatternName;
                orderTransaction.ProductScheme.XML = window.ViewModel.ProductsPatternUCViewModel.XML;
            }

            return dialogResult;
        }

        public bool? ShowOTReferencePromptDialogAndRemoveUnused(OrderTransaction orderTransaction, Project project, TransactionStatusBlockDetail transactionStatusBlockDetail, ref string reference, ref bool hasReferenceAutoGenerated)
        {
            var window = _container.Resolve<ReferencePromptWindow>();
            window.ViewModel.Initialize(orderTransaction, transactionStatusBlockDetail);
            window.ViewModel.Reference = reference;
            window.ViewModel.HasReferenceAutoGenerated = hasReferenceAutoGenerated;
            window.Owner = FindActiveWindow();
            bool? dialogResult = window.ShowDialog();
            reference = window.ViewModel.Reference;
            hasReferenceAutoGenerated = window.ViewModel.HasReferenceAutoGenerated;
            if (dialogResult == null || dialogResult == false)
            {
                if (!string.IsNullOrWhiteSpace(reference))
                {
                    NumberingSystemManagerBC numberingSystemManagerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
                    if (transactionStatusBlockDetail.NumberingSystem.NumberingMethod == NumberingMethod.Manual ||
                        (transactionStatusBlockDetail.NumberingSystem.NumberingMethod == NumberingMethod.Both && !hasReferenceAutoGenerated) ||
                        transactionStatusBlockDetail.NumberingSystem.SchemeType != NumberingScheme.Sequence)
                    {
                        numberingSystemManagerBC.HandleUnusedReferenceNumber(reference, transactionStatusBlockDetail.NumberingSystem,
                            orderTransaction.Id, project.Id, statusId: transactionStatusBlockDetail.TransactionStatus.Id);
                    }
                    else
                    {
                        // GetValueOrDefault passes 0 when the order has no database id yet.
                        string generatedSequenceNumber = numberingSystemManagerBC.GetGeneratedSequenceNumber(orderTransaction.DatabaseId.GetValueOrDefault(), transactionStatusBlockDetail.TransactionStatus.Id);
                        numberingSystemManagerBC.HandleUnusedSequenceNumber(transactionStatusBlockDetail.NumberingSystem, generatedSequenceNumber, reference,
                            project.Facility.Business.Id, project.Facility.Id, orderTransaction.CustomerId, orderTransaction.SalesPersonId, project.Id,
                            orderTransaction.Id, databaseId: orderTransaction.DatabaseId, statusId: transactionStatusBlockDetail.TransactionStatus.Id);
                    }
                }
            }

            return dialogResult;
        }

        /// <summary>
        /// Delegates to the numbering manager, which fills reference and sequenceNumber through
        /// ref. A returned broken rule is shown as an error message, but the reference is still
        /// returned. It starts as null and stays null unless the manager sets it.
        /// </summary>
        public string GenerateReferenceForOT(TransactionStatusBlockDetail transactionStatusBlockDetail, Facility facility, CompanyProfile customer, Employee salesPerson, Guid projectId, Guid orderTransactionId, long? orderTransactionDbId, string projectReference, ref string sequenceNumber, DateTime otCreatedDate)
        {
            string reference = null;
            BrokenRule brokenRule = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().GenerateReferenceForOT(transactionStatusBlockDetail, facility, customer, salesPerson, projectId, orderTransactionId, projectReference, orderTransactionDbId, ref sequenceNumber, ref reference, otCreatedDate);
            if (brokenRule != null)
            {
                NumberingSystemManagerBC.ShowErrorMessages(brokenRule);
            }

            return reference;
        }

        /// <summary>
        /// Does nothing without block details, a credit limit, a status detail, or either the stop
        /// or warn flag. The limit is compared with the customer's total net due within the
        /// status's configuration block.
        /// </summary>
        public void CheckCustomerCreditLimit(IList<BrokenRule> brokenRules, CompanyProfileBlockDetails companyProfileBlockDetails, TransactionStatusBlockDetail transactionStatusBlockDetail)
        {
            if (companyProfileBlockDetails == null || !companyProfileBlockDetails.CreditLimit.HasValue || transactionStatusBlockDetail == null || (!transactionStatusBlockDetail.IsStopOnCreditLimit && !transactionStatusBlockDetail.IsWarnOnCreditLimit))
            {
                return;
            }

            decimal totalNetDueAmount = _orderTransactionManagerBC.GetTotalNetDueAmountForCustomer(transactionStatusBlockDetail.ConfigurationBlockId, companyProfileBlockDetails.Id);
            // Reaching the limit counts as over it: a limit of 1000 with 1000 net due triggers.
            if (companyProfileBlockDetails.CreditLimit.Value <= totalNetDueAmount)
            {
                // Warn takes precedence when both flags are set. It only shows a message and adds
                // no broken rule, so the stop behaviour applies only when warn is off.
                if (transactionStatusBlockDetail.IsWarnOnCreditLimit)
                {
                    MessageBoxEx.ShowWarningMessage(Resource.OrderTransactionField_CustomerOverCreditLimit, owner: null);
                }
                else
                {
                    brokenRules.Add(new BrokenRule(Resource.OrderTransactionField_CustomerCreditLimit));
                }
            }
        }

        /// <summary>
        /// Lazy wrapper over the company-type items; callers materialize it with ToList before
        /// caching it.
        /// </summary>
        private IEnumerable<ApplicationSelectionListItem> GetCompanyTypes()
        {
            foreach (var companyType in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CompanyType))
            {
                yield return companyType;
            }
        }
        /// <summary>
        /// Builds a bindable list that starts with a blank entry keyed Guid.Empty, followed by the
        /// company's contacts keyed by ContactId. ToDictionary throws ArgumentException on a
        /// duplicate ContactId. If the assigned id is not found, FirstOrDefault returns a default
        /// pair with the same empty key and null value as the placeholder, so the blank entry
        /// becomes current.
        /// </summary>
        private ListCollectionView RefreshContacts(CompanyProfileModel company)
        {
            var contacts = new List<KeyValuePair<Guid, ContactModel>>
                {
                    new KeyValuePair<Guid, ContactModel>(Guid.Empty, null)
                };
            contacts.AddRange(ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>()
                .GetContactModelByCompany(company.CompanyProfilesId)
                .ToDictionary(x => x.ContactId, x => x));

            var contactList = new ListCollectionView(contacts);
            contactList.MoveCurrentTo(contacts.FirstOrDefault(x => x.Key == (company.AssignedContactId ?? Guid.Empty)));

            return contactList;
        }
        /// <summary>
        /// Replaces the type ids in place on every vendor whose company matches the edited one, so
        /// anything holding the same list sees the change. The ids are copied to an array before
        /// any list is cleared.
        /// </summary>
        private void RefreshCompanyTypes(IEnumerable<VendorViewModel> vendorCollection, CompanyProfile cachedCompany)
        {
            var typeIds = cachedCompany.Types.Select(type => type.Id).ToArray();
            foreach (var company in vendorCollection.Select(v => v.Company).Where(company => company.CompanyProfilesId == cachedCompany.Id))
            {
                company.CompanyTypeIds.Clear();
                company.CompanyTypeIds.AddRange(typeIds);
            }
        }
    }
}
