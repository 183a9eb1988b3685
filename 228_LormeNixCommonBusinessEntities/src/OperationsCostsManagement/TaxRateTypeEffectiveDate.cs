/*
 * One dated tax rate of a tax rate type, linked by TaxRateTypeId; TaxRateType picks the entry in
 * force today from these by EffectiveDate.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
	[Serializable]
	public class TaxRateTypeEffectiveDate : BaseEntity, ITaxRateTypeEffectiveDate
	{
		private DateTime _effectiveDate;
		private decimal _ratePercent;
		private Guid _taxRateTypeId;
		private bool _isEditable;


		public TaxRateTypeEffectiveDate()
		{
		}

		public TaxRateTypeEffectiveDate(Guid id)
			: base(id)
		{
		}

		/// <summary>
		/// Sets the fields directly, without change notifications; IsEditable is not an argument
		/// and starts false.
		/// </summary>
		public TaxRateTypeEffectiveDate(Guid id, Guid taxRateTypeId, DateTime effectiveDate, decimal ratePercent, SqlBinary timeStamp)
			: base(id)
		{
			_id = id;
			this._taxRateTypeId = taxRateTypeId;
			this._effectiveDate = effectiveDate;
			this._ratePercent = ratePercent;
			TimeStamp = timeStamp;
		}

		public DateTime EffectiveDate
		{
			get { return _effectiveDate; }
			set { Set(ref _effectiveDate, value, "EffectiveDate"); }
		}

		/// <summary>
		/// Stored as given, with no range check.
		/// </summary>
		public decimal RatePercent
		{
			get { return _ratePercent; }
			set { Set(ref _ratePercent, value, "RatePercent"); }
		}

		public Guid TaxRateTypeId
		{
			get { return _taxRateTypeId; }
			set { Set(ref _taxRateTypeId, value, "TaxRateTypeId"); }
		}

		public bool IsEditable
		{
			get { return _isEditable; }
			set { Set(ref _isEditable, value, "IsEditable"); }
		}
	}
}
