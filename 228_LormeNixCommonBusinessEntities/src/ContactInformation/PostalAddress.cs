using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessEntities.ContactInformation
{
	/// <summary>
	/// Provides contact information
	/// </summary>
	[Serializable]
	public class PostalAddress : BaseEntity, IParentId
	{
		#region Fields
		/// <summary>
		/// the description of the postal address.
		/// </summary>
		private string _description;

		/// <summary>
		/// the street name of the postal address.
		/// </summary>
		private string _street;

		/// <summary>
		/// the second street name of the postal address.
		/// </summary>
		private string _street2;

		/// <summary>
		/// the city of the postal address.
		/// </summary>
		private string _city;

		/// <summary>
		/// the state of the postal address.
		/// </summary>
		private string _state;

		/// <summary>
		/// the zip code or postal area code.
		/// </summary>
		private string _postalCode;

		/// <summary>
		/// indicates whether this is the default entry.
		/// </summary>
		private bool _isDefault;

		/// <summary>
		/// the Guid for the country object.
		/// </summary>
		private Guid? _countryId;

		/// <summary>
		/// the country to which these address lines refer.
		/// </summary>
		[Associate("_countryId")]
		private Country _country;

		/// <summary>
		/// the Guid for the address type object.
		/// </summary>
		private Guid _addressTypeId;


		/// <summary>
		/// the address type..
		/// </summary>
		[Associate("_addressTypeId", true)]
		private ApplicationSelectionListItem _addressType;


		/// <summary>
		/// the owner client side Guid of the object to which these address lines refer.
		/// </summary>
		private Guid _ownerId;

		/// <summary>
		/// the owner server side Id of the object to which these address lines refer.
		/// </summary>
		private long? _ownerDbId;

		/// <summary>
		/// the object type of the parent to which these address lines refer.
		/// </summary>
		private PostalAddressType _ownerType;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PostalAddress() : base()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ownerObject">the owner of this list of addresses.</param>
		public PostalAddress(BaseEntity ownerObject)
		{
			// A null owner is accepted and leaves the owner id as an empty Guid.
			if (ownerObject != null)
			{
				_ownerId = ownerObject.Id;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">the guid id used to build a shallow header.</param>
		public PostalAddress(Guid id)
			: base(id, null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ownerId">the guid owner id.</param>
		/// <param name="id">the guid id.</param>
		/// <param name="description">the description of the postaladdress.</param>
		/// <param name="street">the street name of the postaladdress.</param>
		/// <param name="street2">the second street name of the postaladdress.</param>
		/// <param name="city">the city of the postaladdress.</param>
		/// <param name="state">the state of the postaladdress.</param>
		/// <param name="postalCode">the zip code or postal area code.</param>
		/// <param name="isDefault">indicates whether this is the default entry.</param>
		/// <param name="countryId">the Guid for the country object.</param>
		/// <param name="addressTypeId">the Guid for the address type object.</param>
		/// <param name="ownerDbId">the owner server side Id of the object to which these address lines refer.</param>
		/// <param name="ownerType">the object type of the parent to which these address lines refer.</param>
		/// <param name="timeStamp">the bit array indicating the last time this table was updated.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public PostalAddress(Guid ownerId, Guid id, string description, string street, string street2, string city, string state, string postalCode, bool isDefault, Guid? countryId, Guid addressTypeId,
			long? ownerDbId, PostalAddressType ownerType, SqlBinary timeStamp) : base(id, null)
		{
			// Fields are set directly so that loading stored values raises no property-change
			// notifications.
			_ownerId = ownerId;
			_description = description;
			_street = street;
			_street2 = street2;
			_city = city;
			_state = state;
			_postalCode = postalCode;
			_isDefault = isDefault;
			// The Country object is not loaded here; only its id is kept and the association is
			// resolved from it.
			_countryId = countryId;
			_addressTypeId = addressTypeId;
			_ownerDbId = ownerDbId;
			_ownerType = ownerType;
			this.TimeStamp = timeStamp;

		}
		#endregion

		#region IParentId Members

		/// <summary>
		/// Gets the owner id of the PostalAddress object.
		/// </summary>
		public Guid ParentId
		{
			get { return this.OwnerId; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// the description of the postal address.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set
			{
				Set(ref _description, value, "Description");
			}
		}
		/// <summary>
		/// the street name of the postal address.
		/// </summary>
		public string Street
		{
			get { return _street; }
			set
			{
				Set(ref _street, value, "Street");
			}
		}
		/// <summary>
		/// the second street name of the postal address.
		/// </summary>
		public string Street2
		{
			get { return _street2; }
			set
			{
				Set(ref _street2, value, "Street2");
			}
		}
		/// <summary>
		/// the city of the postal address.
		/// </summary>
		public string City
		{
			get { return _city; }
			set
			{
				Set(ref _city, value, "City");
			}
		}
		/// <summary>
		/// the state of the postal address.
		/// </summary>
		public string State
		{
			get { return _state; }
			set
			{
				Set(ref _state, value, "State");
			}
		}
		/// <summary>
		/// the zip code or postal area code.
		/// </summary>
		public string PostalCode
		{
			get { return _postalCode; }
			set
			{
				Set(ref _postalCode, value, "PostalCode");
			}
		}
		/// <summary>
		/// indicates whether this is the default entry.
		/// </summary>
		public bool IsDefault
		{
			get { return _isDefault; }
			set
			{
				Set(ref _isDefault, value, "IsDefault");
			}
		}
		/// <summary>
		/// the unique id of the Country object.
		/// </summary>
		public Guid? CountryId
		{
			get { return _countryId; }
			set
			{
				Set(ref _countryId, value, "CountryId");
			}
		}

		/// <summary>
		/// the Country object.
		/// </summary>
		public Country Country
		{
			get { return _country; }
			set
			{
				// Here clearing the country also clears CountryId, so the id and the object cannot
				// disagree after a null assignment.
				if (_country != value)
				{
					_country = value;
					if (_country != null)
					{
						_countryId = _country.Id;
					}
					else
					{
						_countryId = null;
					}
					OnPropertyChanged("Country");
				}
			}
		}

		/// <summary>
		/// the unique id of the AddressType object.
		/// </summary>
		public Guid AddressTypeId
		{
			get { return _addressTypeId; }
			set
			{
				Set(ref _addressTypeId, value, "AddressTypeId");
			}
		}

		/// <summary>
		/// the type of address.
		/// </summary>
		public ApplicationSelectionListItem AddressType
		{
			get { return _addressType; }
			set
			{
				// The id follows the type only when Set reports a change and the new type is not
				// null.
				if (Set(ref _addressType, value, "AddressType"))
				{
					if (_addressType != null)
					{
						_addressTypeId = _addressType.Id;
					}
				}
			}
		}

		/// <summary>
		/// the unique id of the owner of this address.
		/// </summary>
		public Guid OwnerId
		{
			get { return _ownerId; }
			set
			{
				Set(ref _ownerId, value, "OwnerId");
			}
		}

		/// <summary>
		/// the server side unique id of the owner of this address.
		/// </summary>
		public long? OwnerDbId
		{
			get { return _ownerDbId; }
			set
			{
				Set(ref _ownerDbId, value, "OwnerDbId");
			}
		}

		/// <summary>
		/// the type of the owner of this address.
		/// </summary>
		public PostalAddressType OwnerType
		{
			get { return _ownerType; }
			set
			{
				Set(ref _ownerType, value, "OwnerType");
			}
		}
		#endregion

		#region EntityBase Methods
		/// <summary>
		/// Resolves client side references to the owner id if it is created new at the same time as this address.
		/// </summary>
		/// <param name="copy">the copy of the original object being saved.</param>
		/// <param name="idDictionary">the dictionary of replacement ids and their client side ids.</param>
		protected override void ResolveDependencies(BaseEntity copy, System.Collections.Generic.IDictionary<Guid, Guid> idDictionary)
		{
			// The base resolution runs first, so the copy is already prepared before the owner
			// reference is rewritten.
			base.ResolveDependencies(copy, idDictionary);
			var sPostalAddress = (PostalAddress)copy;

			// The owner must appear in the dictionary, keyed by its client id; if it does not, the
			// indexer throws KeyNotFoundException.
			sPostalAddress._ownerId = idDictionary[_ownerId];
			// The server id of the old owner would no longer match the new owner id, so it is
			// cleared on the copy.
			sPostalAddress.OwnerDbId = null;
		}
		#endregion

		/// <summary>
		/// The address as one text: street, second street, city, state and postal code (and, with
		/// the extended information, the country's name), on lines of their own or joined by
		/// commas; empty when the address has none of them.
		/// </summary>
		public string FormatPostalAddress(bool multiLine, bool extendedInfo = false)
		{
			var parts = new System.Collections.Generic.List<string> { Street, Street2, City, State, PostalCode };
			if (extendedInfo)
			{
				parts.Add(Country?.Name);
			}

			parts.RemoveAll(part => string.IsNullOrWhiteSpace(part));
			return string.Join(multiLine ? System.Environment.NewLine : ", ", parts.ConvertAll(part => part.Trim()));
		}
	}
}
