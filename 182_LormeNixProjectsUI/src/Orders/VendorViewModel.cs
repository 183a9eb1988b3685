/*
 * Presents one associated company on an order: the association, the company profile, the company
 * types it carries and a view of its contacts. The contact phone, email and job title follow the
 * contacts view's current item. The type list is rebuilt on each read and refreshed through a
 * command. IsSimilarTo compares two such view models by the association's company, type and
 * parent.
 */
namespace LormeNix.Projects.UI.Orders
{
	using LormeNix.Administration.BusinessEntities;
	using LormeNix.Common.BusinessEntities.SystemConfiguration;
	using LormeNix.Foundation.Utilities;
	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using Prism.Commands;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Data;
	using System.Windows.Input;

	public class VendorViewModel : ObservableObject
	{
		private readonly AssociatedCompany _associatedCompany;
		private readonly CompanyProfileModel _company;
		private readonly IEnumerable<ApplicationSelectionListItem> _companyTypes;
		private readonly DelegateCommand _refreshCompanyTypesCommand;
		private ListCollectionView _contacts;
		private Guid _selectedContactId;

		/// <summary>
		/// All four arguments are required; any null throws ArgumentNullException before a field is
		/// set.
		/// </summary>
		public VendorViewModel(AssociatedCompany associatedCompany, CompanyProfileModel company, IEnumerable<ApplicationSelectionListItem> companyTypes, ListCollectionView contacts)
		{
			if (associatedCompany == null)
			{
				throw new ArgumentNullException(nameof(associatedCompany));
			}

			if (company == null)
			{
				throw new ArgumentNullException(nameof(company));
			}

			if (companyTypes == null)
			{
				throw new ArgumentNullException(nameof(companyTypes));
			}

			if (contacts == null)
			{
				throw new ArgumentNullException(nameof(contacts));
			}

			_associatedCompany = associatedCompany;
			_company = company;
			_companyTypes = companyTypes;
			_contacts = contacts;
			_refreshCompanyTypesCommand = new DelegateCommand(this.RefreshCompanyTypes);
			// The three contact properties read the view's current item, so they are raised
			// whenever the current item moves; the handler follows Contacts when it is replaced.
			_contacts.CurrentChanged += this.OnContactsCurrentChanged;
		}

		private void OnContactsCurrentChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(nameof(this.ContactPhoneNumber));
			OnPropertyChanged(nameof(this.ContactEmailAddress));
			OnPropertyChanged(nameof(this.ContactJobTitle));
		}

		public AssociatedCompany AssociatedCompany
		{
			get
			{
				return _associatedCompany;
			}
		}

		public CompanyProfileModel Company
		{
			get
			{
				return _company;
			}
		}

		public IEnumerable<ApplicationSelectionListItem> CompanyTypes
		{
			get
			{
				// Keeps the types whose Id is in the company's CompanyTypeIds, leaves out dividers
				// and orders by ItemOrder, building a new list on every read.
				return
					_companyTypes
						.Where((ApplicationSelectionListItem companyType) => companyType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.Divider && _company.CompanyTypeIds.Contains(companyType.Id))
						.OrderBy((ApplicationSelectionListItem companyType) => companyType.ItemOrder)
						.ToList();
			}
		}

		public ListCollectionView Contacts
		{
			get
			{
				return _contacts;
			}

			set
			{
				// The handler is detached from the old view before replacement and attached to the
				// new one, so only the current view raises the contact notifications; a null value
				// leaves no handler attached.
				if (_contacts != null)
				{
					_contacts.CurrentChanged -= this.OnContactsCurrentChanged;
				}

				SetObject(ref _contacts, value, nameof(this.Contacts));

				if (_contacts != null)
				{
					_contacts.CurrentChanged += this.OnContactsCurrentChanged;
				}
			}
		}

		/// <summary>
		/// Stored apart from the current item of Contacts; nothing in this class keeps the two in
		/// step.
		/// </summary>
		public Guid SelectedContactId
		{
			get
			{
				return _selectedContactId;
			}

			set
			{
				Set(ref _selectedContactId, value, nameof(this.SelectedContactId));
			}
		}

		public string ContactPhoneNumber
		{
			get
			{
				// Requires the current item to be a KeyValuePair<Guid, ContactModel>; a pair with
				// a null ContactModel yields null, and the email and job title getters follow the
				// same rule.
				return ((KeyValuePair<Guid, ContactModel>)_contacts.CurrentItem).Value?.PhoneNumber;
			}
		}

		public string ContactEmailAddress
		{
			get
			{
				return ((KeyValuePair<Guid, ContactModel>)_contacts.CurrentItem).Value?.EmailAddress;
			}
		}

		public string ContactJobTitle
		{
			get
			{
				return ((KeyValuePair<Guid, ContactModel>)_contacts.CurrentItem).Value?.JobTitle;
			}
		}

		public ICommand RefreshCompanyTypesCommand
		{
			get
			{
				return _refreshCompanyTypesCommand;
			}
		}

		public bool IsSimilarTo(VendorViewModel other)
		{
			// Never similar to null or to itself, so scanning a list that holds this instance
			// skips it. Two others match when company profile id, type and parent id are all
			// equal.
			if (other == null || ReferenceEquals(other, this))
			{
				return false;
			}

			return this.AssociatedCompany.CompanyProfilesId == other.AssociatedCompany.CompanyProfilesId
				&& this.AssociatedCompany.Type == other.AssociatedCompany.Type
				&& this.AssociatedCompany.ParentId == other.AssociatedCompany.ParentId;
		}

		public override string ToString()
		{
			// Joins the company name and association type with a hyphen, so a name X and type Y
			// give "X-Y".
			return Company.Name + "-" + AssociatedCompany.Type;
		}

		private void RefreshCompanyTypes()
		{
			// Raises change for CompanyTypes so bindings read the filtered list again after the
			// company's CompanyTypeIds change.
			base.OnPropertyChanged(() => this.CompanyTypes);
		}
	}
}
