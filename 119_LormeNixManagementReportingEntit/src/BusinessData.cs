/*
 * Holds a business for reporting. The constructor passes the business id to IdData, wraps the
 * formatted note in a NoteData and stores the tax, markup and discount rate groups. It also builds
 * the fiscal year start from the given month and day. The logo is kept untyped, as an object. The
 * three additional contact dictionaries start empty and are the only members that can be replaced
 * later.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
	public class BusinessData : IdData, IAdditionalPhoneNumbers, IAdditionalPostalAddresses, IAdditionalEmailAddresses
	{
		#region Fields
		private object _originalLogo;
		private string _name;
		private NoteData _note;
		private string _website;
		private EmailPhoneAndPostalData _emailPhoneAndPostalData;
		private Guid? _ownerId;
		string _taxId;

		string _discountRateGroup;

		/// <summary>
		/// This value is derived in the constructor, not passed in. The month and day it is built
		/// from are stored, but no property exposes them.
		/// </summary>
		DateTime _fiscalYearStart;

		byte _fiscalMonth;

		byte _fiscalDay;

		string _markupRateGroup;
		string _taxRateGroup;

		private Dictionary<string, object> _additionalPhoneNumbers;
		private Dictionary<string, object> _additionalPostalAddresses;
		private Dictionary<string, object> _additionalEmailAddresses;
		#endregion

		#region "Constructors"
		public BusinessData(Guid businessId, Guid? ownerId, string name, string formattedNote, string website, byte fiscalMonth,
						byte fiscalDay, string markupRateGroup, string taxId, string taxRateGroup, string discountRateGroup, EmailPhoneAndPostalData emailPhoneAndPostalData,
						object originalLogo)
			: base(businessId)
		{
			_name = name;
			_website = website;
			// The note is always wrapped, so Note holds a NoteData object even when formattedNote
			// is null.
			_note = new NoteData(formattedNote);
			_ownerId = ownerId;

			_fiscalDay = fiscalDay;
			_fiscalMonth = fiscalMonth;
			// The date uses the current local year from DateTime.Now. For example, fiscalMonth 4
			// and fiscalDay 1 give 1 April of the year in which the object is built. A month
			// outside 1–12, or a day the month lacks (such as 31 for month 4, or 29 for month 2 in
			// a non-leap year), makes the DateTime constructor throw ArgumentOutOfRangeException,
			// and no object is created.
			_fiscalYearStart = new DateTime(DateTime.Now.Year, (int)_fiscalMonth, (int)_fiscalDay);

			_markupRateGroup = markupRateGroup;
			_taxId = taxId;
			_taxRateGroup = taxRateGroup;
			_discountRateGroup = discountRateGroup;

			_emailPhoneAndPostalData = emailPhoneAndPostalData;

			_originalLogo = originalLogo;
			// Each instance starts with its own empty dictionaries. The setters below replace them
			// and will take null.
			_additionalPhoneNumbers = new Dictionary<string, object>();
			_additionalPostalAddresses = new Dictionary<string, object>();
			_additionalEmailAddresses = new Dictionary<string, object>();
		}
		#endregion

		#region "Properties"

		public object OriginalLogo { get { return _originalLogo; } }

		public string Name { get { return _name; } }

		public Guid? OwnerId { get { return _ownerId; } }

		public string TaxId { get { return _taxId; } }
		public NoteData Note { get { return _note; } }

		public string Website { get { return _website; } }

		public string MarkupRateGroup { get { return _markupRateGroup; } }

		public string DiscountRateGroup { get { return _discountRateGroup; } }

		public string TaxRateGroup { get { return _taxRateGroup; } }

		public DateTime FiscalYearStart { get { return _fiscalYearStart; } }

		public EmailPhoneAndPostalData EmailPhoneAndPostalData { get { return _emailPhoneAndPostalData; } }

		public Dictionary<string, object> AdditionalPhoneNumbers
		{
			get
			{
				return _additionalPhoneNumbers;
			}
			set
			{
				_additionalPhoneNumbers = value;
			}
		}

		public Dictionary<string, object> AdditionalPostalAddresses
		{
			get
			{
				return _additionalPostalAddresses;
			}
			set
			{
				_additionalPostalAddresses = value;
			}
		}

		public Dictionary<string, object> AdditionalEmailAddresses
		{
			get
			{
				return _additionalEmailAddresses;
			}
			set
			{
				_additionalEmailAddresses = value;
			}
		}

		#endregion

	}
}
