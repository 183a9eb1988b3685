using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Globalization;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.ContactInformation
{
	/// <summary>
	/// Provides contact information
	/// </summary>
	[Serializable]
	public class PhoneNumber : BaseEntity, IParentId
	{
		#region Field
		/// <summary>
		/// Constructor.
		/// </summary>
		public PhoneNumber()
			: base()
		{
			// The description starts as an empty string rather than null in both short
			// constructors.
			_description = string.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">the guid id used to build a shallow header.</param>
		public PhoneNumber(Guid id)
			: base(id, null)
		{
			_description = string.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ownerId">the guid owner id.</param>
		/// <param name="id">the guid id.</param>
		/// <param name="description">the description of the phone number.</param>
		/// <param name="countryCode">the country code.</param>
		/// <param name="areaCode">the area code.</param>
		/// <param name="number">the phone number.</param>
		/// <param name="extension">the phone number extension.</param>
		/// <param name="phoneTypeId">the type id.</param>
		/// <param name="displayPhone">the string value that represents the phone.</param>
		/// <param name="isDefault">indicates whether this is the default entry.</param>
		/// <param name="isDisplayed">indicates whether this is the visible to the user.</param>
		/// <param name="timeStamp">the bit array indicating the last time this table was updated.</param>
		/// <param name="countryID">the Guid for the country object.</param>
		public PhoneNumber(Guid ownerId, Guid id, string description, string countryCode, string areaCode, string number, string extension, Guid phoneTypeId, string displayPhone, bool isDefault, bool isDisplayed, SqlBinary timeStamp, Guid countryID)
			: base(id, null)
		{
			// Fields are set directly so that loading stored values raises no property-change
			// notifications.
			_ownerId = ownerId;
			_description = description;
			_countryCode = countryCode;
			_areaCode = areaCode;
			_number = number;
			_extension = extension;
			_phoneTypeId = phoneTypeId;
			_displayPhone = displayPhone;
			_isDefault = isDefault;
			_isDisplayed = isDisplayed;
			TimeStamp = timeStamp;
			// The Guid argument is stored into a nullable field, so a country id is always present
			// after this constructor.
			_countryId = countryID;
		}

		private bool _isDefault;
		private bool _isDisplayed;
		private string _description;
		private string _countryCode;
		private string _areaCode;
		private string _number;
		private string _extension;
		private string _displayPhone;

		private Guid _phoneTypeId;
		[Associate("_phoneTypeId", true)]
		private ApplicationSelectionListItem _phoneType;

		private Guid? _countryId;
		[Associate("_countryId")]
		private Country _country;

		private Guid _ownerId;

		#endregion
		#region Public Properties
		/// <summary>
		/// defines if this is the default phone number.
		/// </summary>
		public bool IsDefault
		{
			get { return _isDefault; }
			set
			{
				Set(ref _isDefault, value, () => IsDefault);
			}
		}

		/// <summary>
		/// defines if this the display phone number.
		/// </summary>
		public bool IsDisplayed
		{
			get { return _isDisplayed; }
			set
			{
				Set(ref _isDisplayed, value, () => IsDisplayed);
			}
		}

		/// <summary>
		/// the description of the phone number.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set
			{
				Set(ref _description, value, () => Description);
			}
		}

		/// <summary>
		/// the country code.
		/// </summary>
		public string CountryCode
		{
			get { return _countryCode; }
			set
			{
				Set(ref _countryCode, value, () => CountryCode);
			}
		}

		/// <summary>
		/// the area code.
		/// </summary>
		public string AreaCode
		{
			get { return _areaCode; }
			set
			{
				Set(ref _areaCode, value, () => AreaCode);
			}
		}

		/// <summary>
		/// These names match the property names, so they can be used where a name string is needed
		/// instead of a literal.
		/// </summary>
		public const string PropertyCountryCode = "CountryCode";

		public const string PropertyAreaCode = "AreaCode";

		public const string PropertyExtension = "Extension";

		public const string PropertyNumber = "Number";

		/// <summary>
		/// the phone number.
		/// </summary>
		public string Number
		{
			get { return _number; }
			set
			{
				// Number goes through SetString rather than Set, with an extra true argument,
				// unlike the other string properties.
				SetString(ref _number, value, () => Number, true);
			}
		}

		/// <summary>
		/// the phone number extension.
		/// </summary>
		public string Extension
		{
			get { return _extension; }
			set
			{
				Set(ref _extension, value, () => Extension);
			}
		}

		/// <summary>
		/// the type id.
		/// </summary>
		public Guid PhoneTypeId
		{
			get { return _phoneTypeId; }
			set
			{
				Set(ref _phoneTypeId, value, () => PhoneTypeId);
			}
		}

		/// <summary>
		/// the type of phone.
		/// </summary>
		public ApplicationSelectionListItem PhoneType
		{
			get { return _phoneType; }
			set
			{
				// The id is synchronised only when Set reports a change; a null type leaves the
				// previous PhoneTypeId in place.
				if (Set(ref _phoneType, value, () => PhoneType))
				{
					if (_phoneType != null)
					{
						_phoneTypeId = _phoneType.Id;
					}
				}
			}
		}

		/// <summary>
		/// the string display value for the phone number.
		/// </summary>
		public string DisplayPhone
		{
			get { return _displayPhone; }
			set
			{
				Set(ref _displayPhone, value, () => DisplayPhone);
			}
		}

		/// <summary>
		/// the unique id of the owner of this phone number.
		/// </summary>
		public Guid OwnerId
		{
			get { return _ownerId; }
			set
			{
				// The owner id changes without a notification, so listeners do not see an owner
				// reassignment.
				if (_ownerId != value)
				{
					_ownerId = value;
				}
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
				Set(ref _countryId, value, () => CountryId);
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
				// A null country clears CountryId, as PostalAddress does in the same case.
				if (Set(ref _country, value, () => Country))
				{
					if (_country != null)
					{
						_countryId = _country.Id;
					}
					else
					{
						_countryId = null;
					}
				}
			}
		}
		#endregion

		#region IParentId Members

		/// <summary>
		/// Gets the owner id of the PhoneNumber object.
		/// </summary>
		public Guid ParentId
		{
			get { return this.OwnerId; }
		}

		#endregion
	}
}
