using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.ContactInformation
{
	/// <summary>
	/// Describes a country with its culture, currency and exchange rate.
	/// </summary>
	[Serializable]
	public class Country : CacheableEntity, ICountry
	{
		#region Fields
		/// <summary>The unique name of the country - typically the English name.</summary>
		private string _name;

		/// <summary>The ISO 639-2 language code and ISO 3166 2-character country code
		/// identifying the country and language, </summary>
		private string _cultureId;

		/// <summary>The ISO 4217 3-character code of the currency for this country.</summary>
		private string _currencyCode;

		/// <summary>indicates whether this is the default country to use when creating records.</summary>
		private bool _isDefault;

		/// <summary>The exchange rate from (a minor currency unit of) this country's currency
		/// to the corporate's base currency.</summary>
		private decimal? _exchangeRate;

		/// <summary>The phone number country code.</summary>
		private string _phoneNumberCode;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor for serialization.
		/// </summary>
		public Country()
			: base()
		{
		}

		/// <summary>
		/// Normal constructor
		/// </summary>
		/// <param name="id">the guid id</param>
		public Country(Guid id) : base(id) { }

		/// <summary>
		/// Normal constructor
		/// </summary>
		/// <param name="id">the guid id</param>
		/// <param name="name">the name of the country</param>
		/// <param name="cultureId">the culture ID of the country</param>
		/// <param name="currencyCode">the ISO 4217 3-character code of the currency for this country.</param>
		/// <param name="isDefault">indicates whether this is the default country to use when creating records</param>
		/// <param name="timeStamp">the unique database identifier</param>
		/// <param name="exchange">the exchange rate from (a minor currency unit of) this country's currency to the corporate's base currency.</param>
		public Country(Guid id, string name, string cultureId, string currencyCode, bool isDefault, SqlBinary timeStamp, decimal? exchange)
			: base(id)
		{
			// Fields are assigned directly rather than through the properties, so building a
			// country from stored values raises no property-change notifications.
			_name = name;
			_cultureId = cultureId;
			_currencyCode = currencyCode;
			_isDefault = isDefault;
			// The time stamp is carried over from the stored row so later saves compare against
			// the version that was read.
			this.TimeStamp = timeStamp;
			// A null rate means no exchange rate is known; callers must not treat it as a rate of
			// zero.
			_exchangeRate = exchange;
		}

		/// <summary>
		/// Normal constructor
		/// </summary>
		/// <param name="id">the guid id</param>
		/// <param name="name">the name of the country</param>
		/// <param name="cultureId">the culture ID of the country</param>
		/// <param name="currencyCode">the ISO 4217 3-character code of the currency for this country.</param>
		/// <param name="isDefault">indicates whether this is the default country to use when creating records</param>
		/// <param name="timeStamp">the unique database identifier</param>
		/// <param name="exchange">the exchange rate from (a minor currency unit of) this country's currency to the corporate's base currency.</param>
		/// <param name="phoneCode">the phone number country code</param>
		public Country(Guid id, string name, string cultureId, string currencyCode, bool isDefault, SqlBinary timeStamp, decimal? exchange, string phoneCode)
			: this(id, name, cultureId, currencyCode, isDefault, timeStamp, exchange)
		{
			// The base constructor runs first, so every other field is already set when the phone
			// code is added.
			_phoneNumberCode = phoneCode;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// This provides protected access to the country Culture ID.
		/// </summary>
		public string CultureId
		{
			get { return _cultureId; }
			set
			{
				// The setter only notifies when the value really changes, so assigning the same
				// culture twice raises no event.
				if (_cultureId != value)
				{
					_cultureId = value;
					OnPropertyChanged("CultureId");
				}
			}
		}

		/// <summary>
		/// This provides protected access to the country name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// This provides protected access to the country currency code.
		/// </summary>
		public string CurrencyCode
		{
			get { return _currencyCode; }
			set
			{
				if (_currencyCode != value)
				{
					_currencyCode = value;
					OnPropertyChanged("CurrencyCode");
				}
			}
		}

		/// <summary>
		/// This provides protected access to the country isDefault flag.
		/// </summary>
		public bool IsDefault
		{
			get { return _isDefault; }
			set
			{
				if (_isDefault != value)
				{
					_isDefault = value;
					OnPropertyChanged("IsDefault");
				}
			}
		}

		/// <summary>
		/// This provides protected access to the exchange rate to this corporate's base currency.
		/// </summary>
		public decimal? ExchangeRate
		{
			get { return _exchangeRate; }
			set
			{
				// Nullable comparison treats null and a number as different, so clearing the rate
				// still raises a change.
				if (_exchangeRate != value)
				{
					_exchangeRate = value;
					OnPropertyChanged("ExchangeRate");
				}
			}
		}

		/// <summary>
		/// Sets and gets the PhoneNumberCode.
		/// </summary>
		public string PhoneNumberCode
		{
			get { return _phoneNumberCode; }
			set
			{
				// Unlike the other properties, this setter never raises a change notification, so
				// bound views will not refresh when only the phone code changes.
				if (_phoneNumberCode != value)
				{
					_phoneNumberCode = value;

					// We do not raise notification of this change to avoid excessive updates
					// when a user is working with this Country object.
				}
			}
		}
		#endregion
	}
}
