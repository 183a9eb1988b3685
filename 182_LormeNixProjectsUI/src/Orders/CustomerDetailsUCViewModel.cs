/*
 * Backs a customer-and-contacts panel for either an order transaction or one of its structures,
 * chosen by the owner type. The handlers edit the entity's assigned-contact collection and the
 * parallel wrapper collection together. They then rebuild the list of unassigned contacts and
 * publish a DataChangedEvent for the owning entity. Company and contact notes are mirrored into
 * the order's summary note or the structure comments notes: removed when a customer or contact
 * leaves and appended when one arrives. Each mutation must update both contact collections before
 * UpdateUnassignedContactList runs, because that method compares the customer's contact list
 * against the wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Orders
{
	/// <summary>
	/// Binds the customer name, the assigned contacts and their roles for one owner entity, and
	/// keeps the owner's notes in step with contact changes.
	/// </summary>
	public sealed class CustomerDetailsUCViewModel : EmptyViewModel
	{
		private readonly IEventAggregator _eventAggregator;
		private readonly IProjectsController _controller;
		private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
		private readonly CommonFunctionService _commonFunctionService;
		private readonly IDedicatedSearchService _dedicatedSearchService;
		private readonly ICommonDialogService _commonDialogService;
		private readonly IInquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
		private readonly Guid _ownerId;
		private readonly long? _ownerDbId;
		private readonly OwnerType _ownerType;
		private readonly bool _isSearchEnabled;
		private readonly Structure _structure;
		private readonly DelegateCommand _searchCustomerCommand;
		private readonly DelegateCommand<string> _sendEmailCommand;
		private readonly DelegateCommand<ContactModel> _contactChangedCommand;
		private readonly DelegateCommand _viewCustomerDetailsCommand;
		private readonly DelegateCommand _newContactCommand;
		private readonly DelegateCommand<IList> _deleteContactCommand;
		/// <summary>
		/// Holds one wrapper per entry in AssignedContacts; every add and remove below touches both
		/// collections so they stay parallel.
		/// </summary>
		private readonly ObservableCollection<AssignedContactWrapper> _assignedContactWrappers;
		private readonly IEnumerable<Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem> _contactRolesList;
		/// <summary>
		/// Holds the customer's contacts that are not currently assigned, rebuilt in place so each
		/// wrapper can offer them as replacement choices.
		/// </summary>
		private readonly List<ContactModel> _unassignedContacts;
		private readonly OrderTransaction _orderTransaction;
		private string _customerName;
		/// <summary>
		/// Holds the current customer's contacts; it is replaced after a customer change and after
		/// a company refresh, and feeds the unassigned list.
		/// </summary>
		private IEnumerable<ContactModel> _contactInfoList;
		private AssignedContactWrapper _selectedAssignedContactWrapper;

		/// <summary>
		/// Chooses which entity's contacts this view edits. SearchCustomerHandler bypasses this and
		/// always works on the order transaction's own collection.
		/// </summary>
		private EntityCollection<AssignedContact> AssignedContacts => _ownerType == OwnerType.OrderTransaction
                                                                                  ? _orderTransaction.AssignedContacts
                                                                                  : _structure.AssignedContacts;

        /// <summary>
        /// May be null; every caller checks before reading or writing the note text.
        /// </summary>
        private ProjectNote SummaryNote => _orderTransaction.OTSummaryNote;

		public ObservableCollection<AssignedContactWrapper> AssignedContactWrappers => _assignedContactWrappers;

		public AssignedContactWrapper SelectedAssignedContactWrapper
		{
			get
			{
				return _selectedAssignedContactWrapper;
			}
			set
			{
				SetObject(ref _selectedAssignedContactWrapper, value, "SelectedAssignedContactWrapper");
			}
		}

		public string CustomerName
		{
			get
			{
				return _customerName;
			}
			set
			{
				Set(ref _customerName, value, "CustomerName");
			}
		}

		/// <summary>
		/// The search button is shown only when the owner is an order transaction, because a
		/// customer change applies to the whole order.
		/// </summary>
		public Visibility IsVisibleSearchButton => _ownerType == OwnerType.OrderTransaction ? Visibility.Visible : Visibility.Collapsed;

		public bool IsSearchEnabled => _isSearchEnabled;

		public ICommand SearchCustomerCommand => _searchCustomerCommand;

		public ICommand SendEmailCommand => _sendEmailCommand;

		public ICommand ContactChangedCommand => _contactChangedCommand;

		public IEnumerable<Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItem> ContactRolesList => _contactRolesList;

		public ICommand ViewCustomerDetailsCommand => _viewCustomerDetailsCommand;

		public ICommand NewContactCommand => _newContactCommand;

		public ICommand DeleteContactCommand => _deleteContactCommand;

		/// <summary>
		/// Only the first selected profile is used, and picking the current customer does nothing.
		/// A failed credit check or a price lock aborts before anything changes. Answering No to
		/// the warning skips only the defaults; the customer, notes and contacts are still
		/// switched.
		/// </summary>
		private void SearchCustomerHandler(List<CompanyProfile> selectedCompanyProfile)
		{
			CompanyProfile newCompany = selectedCompanyProfile[0];

			if (newCompany.Id != _orderTransaction.CustomerId)
			{
				var project = _controller.CachedCurrentProject;

				CompanyProfileBlockRelation blockRelation = ManagerBCMapper.Instance
					.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>()
					.GetCompanyProfileBlockRelation(newCompany, project.Facility);

				CompanyProfileBlockDetails newCompanyProfileBlockDetails = blockRelation?.CompanyProfileBlockDetails;

				TransactionStatusBlockDetail transactionStatusBlockDetail = ManagerBCMapper.Instance
					.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
					.GetTransactionStatusBlockDetail(_orderTransaction.TransactionStatusesId, project.FacilityId);

				List<Foundation.Validation.BrokenRule> violatedRulesForOrderTransaction = new List<Foundation.Validation.BrokenRule>();
				_inquiriesQuotesOrdersService.CheckCustomerCreditLimit(
					violatedRulesForOrderTransaction,
					newCompanyProfileBlockDetails,
					transactionStatusBlockDetail);

				// Any broken rule stops the change, but only the first rule's message is shown.
				if (violatedRulesForOrderTransaction.Any())
				{
					_commonDialogService.ShowErrorMessage(violatedRulesForOrderTransaction.First().MessageOrMessageID);
					return;
				}

				if (MessageBoxEx.ShowWarningMessage(
					string.Format(Resource.OrerTransaction_CustomerChanged_Warning, newCompany.Name),
					null, 
					MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes)
                {
					// Returning here comes before CustomerId is overwritten, so a locked order is
					// left entirely unchanged even though the user answered Yes.
					if (_orderTransaction.IsPriceLocked)
                    {
						MessageBoxEx.ShowWarningMessage(Resource.OrerTransaction_PricingLocked_Warning, null, MessageBoxEx.MessageBoxExButton.OK);
                        return;
                    }

					// Copies pricing, rate type, group and currency defaults from the new
					// customer's block relation for the project's facility.
					OrderTransactionManagerBC otMBC = ManagerBCMapper.Instance
                        .GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
					otMBC.SetDefaultsFromCompanyProfile(_orderTransaction, newCompanyProfileBlockDetails, project.FacilityId);
					otMBC.SetDefaultRateTypesAndGroupsForOT(_orderTransaction, project.Facility, blockRelation);
					otMBC.SetDefaultTradingCurrency(project.Facility, _orderTransaction, blockRelation);
				}

				// Loads the old customer while CustomerId still points to it. Its default note is
				// stripped from the summary note whose type matches the company's note type and
				// from every structure comments note.
				CompanyProfile oldCompany = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(_orderTransaction.CustomerId);
				CompanyProfileNote oldDefaultNote = oldCompany?.GetDefaultNote();
				if (oldCompany != null && oldDefaultNote != null && oldDefaultNote.AddNoteToJob && !FlowDocumentXmlHandler.IsContentEmpty(oldDefaultNote.Note))
				{
					ProjectNote summaryNote = _orderTransaction.ProjectNotes.FirstOrDefault(pn => pn.NoteTypeId == oldCompany.NoteTypeId);
					if (summaryNote != null)
					{
						summaryNote.Note = FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(oldDefaultNote.Note, summaryNote.Note);
					}

					foreach (Structure structure in _orderTransaction.Structures)
					{
						ProjectNote structureNote = structure.ProjectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.StructureComments);
						if (structureNote != null)
						{
							structureNote.Note = FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(oldDefaultNote.Note, structureNote.Note);
						}
					}
				}

				// From here on CustomerId names the new customer, so later lookups such as the
				// contact reload use it.
				_orderTransaction.CustomerId = newCompany.Id;
				CustomerName = newCompany.Name;

				// Mirrors the old-note removal: the new customer's default note is appended to the
				// same kinds of notes when it is flagged for jobs and has content.
				CompanyProfileNote newCompanyNote = newCompany.GetDefaultNote();
				if (newCompanyNote != null && newCompanyNote.AddNoteToJob && !FlowDocumentXmlHandler.IsContentEmpty(newCompanyNote.Note))
				{
					ProjectNote summaryNote = _orderTransaction.ProjectNotes.FirstOrDefault(pn => pn.NoteTypeId == newCompany.NoteTypeId);
					if (summaryNote != null)
					{
						summaryNote.Note = FlowDocumentXmlHandler.AppendFlowDocument(newCompanyNote.Note, summaryNote.Note);
					}

					foreach (Structure structure in _orderTransaction.Structures)
					{
						ProjectNote structureNote = structure.ProjectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.StructureComments);
						if (structureNote != null)
						{
							structureNote.Note = FlowDocumentXmlHandler.AppendFlowDocument(newCompanyNote.Note, structureNote.Note);
						}
					}
				}

				ContactManagerBC cmbc = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>();
				// The order's contacts are reset only when the new customer has block details for
				// the facility. Otherwise the order keeps its contacts, while structure contacts
				// are still cleared below.
				if (newCompanyProfileBlockDetails != null)
				{
					if (SummaryNote != null)
					{
						// Lookups that return no contact are skipped, so only notes of contacts
						// that still exist are stripped from the summary.
						foreach (Contact assignedContact in _orderTransaction.AssignedContacts.Select(a => cmbc.Get(a.ContactsId)).Where(c => c != null))
						{
							SummaryNote.Note = FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(assignedContact.Note, SummaryNote.Note);
						}
					}

					// Both collections are cleared together to keep wrappers and assigned contacts
					// parallel.
					_orderTransaction.AssignedContacts.Clear();
					_assignedContactWrappers.Clear();

					// When the block details name a main contact, it becomes the only contact
					// assigned to the order. Its note is appended if it is flagged for jobs.
					if (newCompanyProfileBlockDetails.MainContactId.HasValue)
					{
						Contact mainContact = CompanyProfileBlockDetailsManagerBC.GetMainContact(newCompany, newCompanyProfileBlockDetails);

						if (SummaryNote != null && mainContact.AddNotesToJob)
						{
							SummaryNote.Note = FlowDocumentXmlHandler.AppendFlowDocument(mainContact.Note, SummaryNote.Note);
						}

						AssignedContact assignedContact = AssignedContactBC.CreateNewAssignedContact(mainContact.Id,
							_ownerId,
							_ownerDbId,
							_ownerType,
							string.Empty);

						// The new assigned contact is fully realized before it is added to the
						// order and wrapped for display.
						ManagerBCMapper.Instance.GetManagerBC<AssignedContactManagerBC, AssignedContact>().FullyRealizeAssignedContact(assignedContact);

						_orderTransaction.AssignedContacts.Add(assignedContact);

						ContactModel contactInfo = new ContactModel
						{
							ContactId = mainContact.Id,
							EmailAddress = mainContact.MainEmailAddress,
							PhoneNumber = mainContact.MainPhoneNumber == null ? string.Empty : mainContact.MainPhoneNumber.DisplayPhone,
							Name = mainContact.FullName,
							JobTitle = mainContact.JobTitle
						};

						_assignedContactWrappers.Add(new AssignedContactWrapper(contactInfo, assignedContact));
					}
				}

				// Every structure loses its assigned contacts on a customer change, whatever the
				// block details, and their notes are first removed from the structure comments.
				foreach (Structure structure in _orderTransaction.Structures)
				{
					ProjectNote structureNote = structure.ProjectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.StructureComments);
					if (structureNote != null)
					{
						foreach (Contact assignedContact in structure.AssignedContacts.Select(a => cmbc.Get(a.ContactsId)))
						{
							structureNote.Note = FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(assignedContact.Note, structureNote.Note);
						}
					}

					structure.AssignedContacts.Clear();
				}

				// Reloads the new customer's contacts with false for the include-inactive flag,
				// then recomputes which of them are unassigned.
				_contactInfoList = cmbc.GetContactModelByCompany(_orderTransaction.CustomerId, false);
				UpdateUnassignedContactList();

				NotifyHasChanges();
			}
		}

		/// <summary>
		/// Ignores data that is not the current customer's profile. For example, if the contact
		/// list holds A, B and C and the profile now lists A and C, an assigned B is removed along
		/// with its note.
		/// </summary>
		private void RefreshCustomerDetails(DataChangedEventArgs args)
		{
			CompanyProfile companyProfile = args.Data as CompanyProfile;

			if (companyProfile != null && companyProfile.Id == _orderTransaction.CustomerId)
			{
				CustomerName = companyProfile.Name;

				List<ContactModel> contactsToRemove = new List<ContactModel>();

				foreach (ContactModel contactModel in _contactInfoList)
				{
					if (!companyProfile.Contacts.Any(x => x.Id == contactModel.ContactId))
					{
						contactsToRemove.Add(contactModel);
					}
				}

				foreach (ContactModel contactModel in contactsToRemove)
				{
					AssignedContactWrapper assignedContactWrapper = _assignedContactWrappers.FirstOrDefault(x => x.ContactInfo.ContactId == contactModel.ContactId);
					if (assignedContactWrapper != null)
					{
						RemoveAssignedContactWrapper(assignedContactWrapper);
					}
				}

				// Wrappers that remain copy fresh details from the matching contact in the updated
				// profile.
				foreach (AssignedContactWrapper assignedContactWrapper in _assignedContactWrappers)
				{
					assignedContactWrapper.ContactInfo.Copy(companyProfile.Contacts.FirstOrDefault(c => c.Id == assignedContactWrapper.ContactInfo.ContactId));
				}

				//// Maintaining the list of unassigned contacts
				_contactInfoList = GetContactInfoList(true);
				UpdateUnassignedContactList();
			}
		}

		/// <summary>
		/// Removes the wrapper and its assigned contact from the owner's collection, then strips
		/// the contact's note when the contact can still be loaded.
		/// </summary>
		private void RemoveAssignedContactWrapper(AssignedContactWrapper assignedContactWrapper)
		{
			_assignedContactWrappers.Remove(assignedContactWrapper);
			AssignedContacts.Remove(assignedContactWrapper.AssignedContact);

			Contact assignedContact = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().Get(assignedContactWrapper.AssignedContact.ContactsId);

			if (assignedContact != null)
			{
				RemoveNoteFromContact(assignedContact);
			}
		}

		/// <summary>
		/// Example: customer contacts A, B and C with A and C assigned gives B as the only
		/// unassigned contact, and every wrapper receives that list. Except also drops duplicate
		/// ids.
		/// </summary>
		private void UpdateUnassignedContactList()
		{
			_unassignedContacts.Clear();

			Guid[] unassignedContactIds = _contactInfoList.Select(c => c.ContactId)
				.Except(_assignedContactWrappers.Select(a => a.AssignedContact.ContactsId))
				.ToArray();

			// Filters the original models rather than rebuilding them, so the wrappers receive the
			// same ContactModel instances held in _contactInfoList.
			foreach (ContactModel contactModel in _contactInfoList.Where(c => unassignedContactIds.Contains(c.ContactId)))
			{
				_unassignedContacts.Add(contactModel);
			}

			foreach (var wrapper in _assignedContactWrappers)
			{
				wrapper.UpdateAvailableContacts(_unassignedContacts);
			}
		}

		/// <summary>
		/// Reads the company's default note types before opening the edit dialog and compares them
		/// with the same object's properties afterwards. A change publishes only when the property
		/// for this owner type differs; a missing company yields null on both sides and publishes
		/// nothing.
		/// </summary>
		private void OnViewCustomerDetails()
		{
			CompanyProfile originalCompany = ManagerBCMapper.Instance
				.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()
				.Get(_orderTransaction.CustomerId);

			Guid? originalOrderTransactionDefaultNoteTypeId = originalCompany?.DefaultDisplayOrderTransactionNoteTypeId;
			Guid? originalStructureDefaultNoteTypeId = originalCompany?.DefaultDisplayStructureNoteTypeId;

			var project = LormeNix.Infrastructure.Entity.EntityCacheFactory.Instance
				.GetCache<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>()
				.GetValue(_orderTransaction.ProjectId);

			_commonFunctionService.OpenEditCompanyProfileDialog(
				_orderTransaction.CustomerId,
				project.Facility,
				_controller.ShellId,
				null);

			if ((_ownerType == OwnerType.OrderTransaction && originalOrderTransactionDefaultNoteTypeId != originalCompany?.DefaultDisplayOrderTransactionNoteTypeId)
				|| (_ownerType == OwnerType.Structure && originalStructureDefaultNoteTypeId != originalCompany?.DefaultDisplayStructureNoteTypeId))
			{
				NotifyHasChanges();
			}
		}

		/// <summary>
		/// Assigns the first unassigned contact and makes it primary when no existing contact is
		/// primary. The unassigned list is rebuilt before the new last wrapper is selected.
		/// </summary>
		private void OnNewContact()
		{
			if (_unassignedContacts.Any())
			{
				ContactModel contactModel = _unassignedContacts.FirstOrDefault();
				AssignedContact assignedContact = AssignedContactBC.CreateNewAssignedContact(contactModel.ContactId, _ownerId, _ownerDbId, _ownerType);
				ManagerBCMapper.Instance.GetManagerBC<AssignedContactManagerBC, AssignedContact>().FullyRealizeAssignedContact(assignedContact);

				if (!AssignedContacts.Any(item => item.IsPrimary))
				{
					assignedContact.IsPrimary = true;
				}

				AssignedContacts.Add(assignedContact);
                Contact contact = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>().Get(contactModel.ContactId);

                if (contact != null && contact.AddNotesToJob)
                {
                    AppendNoteFromContact(contact);
                }

				_assignedContactWrappers.Add(new AssignedContactWrapper(contactModel, assignedContact));

				NotifyHasChanges();
				UpdateUnassignedContactList();

				SelectedAssignedContactWrapper = _assignedContactWrappers.LastOrDefault();
			}
			else
			{
				// With every contact already assigned, or none loaded, the user is told none were
				// found and nothing changes.
				MessageBoxEx.ShowInformationMessage(Resource.Contacts_None_Found, MessageBoxEx.MessageBoxExButton.OK);
			}
		}

		/// <summary>
		/// Does nothing without a selection or when the chosen model is already the selected one.
		/// Otherwise the old contact's note is removed before the new one is appended, and the role
		/// is reset to empty.
		/// </summary>
		private void ContactChanged(ContactModel selectedContactModel)
		{
			if (selectedContactModel == null || _selectedAssignedContactWrapper == null || selectedContactModel == _selectedAssignedContactWrapper.ContactInfo)
			{
				return;
			}

			ContactManagerBC cmbc = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>();
			Contact contact = cmbc.Get(selectedContactModel.ContactId);
			Contact oldContact = cmbc.Get(_selectedAssignedContactWrapper.AssignedContact.ContactsId);
			if (oldContact != null)
			{
				RemoveNoteFromContact(oldContact);
			}

			if (contact != null && contact.AddNotesToJob)
			{
				AppendNoteFromContact(contact);
			}

			// The id, the loaded contact and the displayed model are all switched, so the entity
			// and the wrapper agree about which contact is assigned.
			_selectedAssignedContactWrapper.AssignedContact.ContactsId = selectedContactModel.ContactId;
            _selectedAssignedContactWrapper.AssignedContact.Contact = contact;
			_selectedAssignedContactWrapper.AssignedContact.Role = "";
			_selectedAssignedContactWrapper.ContactInfo = selectedContactModel;

			UpdateUnassignedContactList();

			NotifyHasChanges();
		}

		/// <summary>
		/// For an order it edits the summary note only when one exists; for a structure it edits
		/// the first structure comments note, if any.
		/// </summary>
		private void RemoveNoteFromContact(Contact contact)
		{
            if (_ownerType == OwnerType.OrderTransaction && SummaryNote != null)
            {
                SummaryNote.Note = FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(contact.Note, SummaryNote.Note);
            }
            else if (_ownerType == OwnerType.Structure)
            {
                ProjectNote structureNote = _structure.ProjectNotes.FirstOrDefault(pn => pn.NoteType.ApplicationSelectionListItemType == Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.StructureComments);
                if (structureNote != null)
                {
                    structureNote.Note = FlowDocumentXmlHandler.RemoveBlocksFromFlowDocument(contact.Note, structureNote.Note);
                }
            }
		}

		/// <summary>
		/// Mirrors RemoveNoteFromContact. Callers check AddNotesToJob first, except the
		/// main-contact path in SearchCustomerHandler, which appends directly.
		/// </summary>
		private void AppendNoteFromContact(Contact contact)
		{
			if (_ownerType == OwnerType.OrderTransaction && SummaryNote != null)
			{
				SummaryNote.Note = FlowDocumentXmlHandler.AppendFlowDocument(contact.Note, SummaryNote.Note);
			}
			else if (_ownerType == OwnerType.Structure)
			{
				ProjectNote structureNote = _structure.ProjectNotes.FirstOrDefault(
					pn => pn.NoteType.ApplicationSelectionListItemType == Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType.StructureComments);

				if (structureNote != null)
				{
					structureNote.Note = FlowDocumentXmlHandler.AppendFlowDocument(contact.Note, structureNote.Note);
				}
			}
		}

		/// <summary>
		/// Takes the selected wrappers and removes each one. If any removed contact was primary and
		/// contacts remain, the first remaining one becomes primary; deleting primary A from A, B
		/// and C makes B primary.
		/// </summary>
		private void OnDeleteContact(IList deletedAssignedContacts)
		{
			if (deletedAssignedContacts != null)
			{
				// The selection is copied into a list first, because removing wrappers changes the
				// bound collection that the selection may come from.
				List<AssignedContactWrapper> deletedWrappers = deletedAssignedContacts.Cast<AssignedContactWrapper>().ToList();

				foreach (AssignedContactWrapper wrapper in deletedWrappers)
				{
					RemoveAssignedContactWrapper(wrapper);
				}

				if (deletedWrappers.Any(item => item.AssignedContact.IsPrimary) && AssignedContacts.Any())
				{
					AssignedContacts[0].IsPrimary = true;
				}

				NotifyHasChanges();
				UpdateUnassignedContactList();
			}
		}

		/// <summary>
		/// Publishes the structure or the order transaction, whichever owns this view, tagged with
		/// the shell id.
		/// </summary>
		private void NotifyHasChanges()
		{
			Infrastructure.Entity.BaseEntity dataChanged = _orderTransaction;
			if (_ownerType == OwnerType.Structure)
			{
				dataChanged = _structure;
			}

			_eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, dataChanged, _controller.ShellId));
		}

		/// <summary>
		/// Keeps active contacts plus inactive ones that are still assigned. With inactive D
		/// assigned and inactive E not assigned, D stays and E is dropped. The Where is deferred,
		/// so the assigned check is re-run each time the result is enumerated.
		/// </summary>
		private IEnumerable<ContactModel> GetContactInfoList(bool includeInactive)
		{
			return ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>()
				.GetContactModelByCompany(_orderTransaction.CustomerId, includeInactive)
				.Where(c => c.IsActive || AssignedContacts.Any(ac => ac.ContactsId == c.ContactId));
		}

		/// <summary>
		/// Searches within the order transaction's facility and passes the user's choice to
		/// SearchCustomerHandler.
		/// </summary>
		private void SearchCustomers()
		{
			IOrganization organization = _businessOrganizationConfigurationService.GetFacility(_orderTransaction);
			_dedicatedSearchService.SearchCustomers(organization, SearchCustomerHandler);
		}
	}
}
