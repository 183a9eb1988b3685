/*
 * Entity for one effective date within a material cost category. It keeps the category reference
 * and its id in step and raises change notifications when the date or category changes. The
 * shallow-load flag is not serialized, so a deserialized instance reads as not shallow loaded.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	public class CostEffectiveDate : CacheableEntity, ICostEffectiveDate, IShallowLoadable
	{
		private DateTime _effectiveDate;
		private Guid _materialCostCategoryId;
		[Associate("_materialCostCategoryId", true)]
		private MaterialCostCategory _materialCostCategory;

		#region IShallowLoadable variables
		[NonSerialized]
		private bool _shallowLoaded = false;
		#endregion IShallowLoadable

		public CostEffectiveDate()
		{
			// The default starts at today's date with a midnight time.
			_effectiveDate = DateTime.Today;
		}

		[Obsolete]
		public CostEffectiveDate(Guid materialCostCategoryId)
			: this(Guid.NewGuid(), materialCostCategoryId, DateTime.Today, null)
		{ }

		/// <summary>
		/// materialCostCategory must not be null, and effectiveDate must have a value: reading
		/// Value on an empty nullable throws InvalidOperationException.
		/// </summary>
		public CostEffectiveDate(MaterialCostCategory materialCostCategory, DateTime? effectiveDate)
		{
			_materialCostCategory = materialCostCategory;
			_materialCostCategoryId = materialCostCategory.Id;

			_effectiveDate = effectiveDate.Value;
		}

		/// <summary>
		/// Used when the id, category id and timestamp are already known; the category object
		/// itself is left unset.
		/// </summary>
		public CostEffectiveDate(Guid costEffectiveDateId, Guid materialCostCategoryId, DateTime effectiveDate, SqlBinary timestamp)
			: base(costEffectiveDateId)
		{
			_effectiveDate = effectiveDate;
			_materialCostCategoryId = materialCostCategoryId;

			TimeStamp = timestamp;
		}

		public DateTime EffectiveDate
		{
			get { return _effectiveDate; }
			set
			{
				// Notifies only on a real change, so assigning the same date raises nothing.
				if(value != _effectiveDate)
				{
					_effectiveDate = value;
					OnPropertyChanged("EffectiveDate");
				}
			}
		}

		public Guid MaterialCostCategoryId
		{
			get { return _materialCostCategoryId; }
			set
			{
				if(_materialCostCategoryId != value)
				{
					_materialCostCategoryId = value;
					OnPropertyChanged("MaterialCostCategoryId");
				}
			}
		}

		[Parent]
		public MaterialCostCategory MaterialCostCategory
		{
			get { return _materialCostCategory; }
			internal set
			{
				if(_materialCostCategory != value)
				{
					_materialCostCategory = value;

					// Assigning null clears the reference but keeps the last category id.
					if(_materialCostCategory != null)
					{
						_materialCostCategoryId = _materialCostCategory.Id;
					}

					OnPropertyChanged("MaterialCostCategory");
				}
			}
		}

		#region IShallowLoadable implementation
		public bool ShallowLoaded
		{
			get { return _shallowLoaded; }
			set { _shallowLoaded = value; }
		}
		#endregion IShallowLoadable
	}
}
