/*
 * Holds the markup and discount rate settings for one cost product category within a facility.
 * ParentId exposes FacilitiesId to parent lookups. ProductType has no setter and is set only by
 * the constructors. The two optional rate-type ids treat Guid.Empty as no value and store null
 * instead.
 */
using System;
using System.Data.SqlTypes;
using System.Linq.Expressions;

namespace LormeNix.Common.BusinessEntities.OperationsCostsManagement
{
	using global::LormeNix.Infrastructure.Entity;

	[Serializable]
	public class ProductCategoryType : BaseEntity, LormeNix.Infrastructure.Entity.IParentId
	{
		private CostProductCategoryEnum _productType;
		private Guid? _markupRateTypesId;
		private Guid? _discountRateTypesId;
		private Guid _facilitiesId;
		private MarkupCalculationMethod _markupCalculationMethod;

		public CostProductCategoryEnum ProductType
		{
			get { return _productType; }
		}

		public Guid? MarkupRateTypesId
		{
			get { return _markupRateTypesId; }
			set
			{
				// Guid.Empty is stored as null: a current id X set to Guid.Empty becomes null, and
				// Guid.Empty on a field that is already null leaves it null. Any other value,
				// including null, is stored as given.
				if ((_markupRateTypesId != value))
				{
					if ((value == Guid.Empty) && (_markupRateTypesId.HasValue))
					{
						_markupRateTypesId = null;
					}
					else if ((value != Guid.Empty))
					{
						_markupRateTypesId = value;
					}
					OnPropertyChanged(() => MarkupRateTypesId);
				}
			}
		}

		public Guid? DiscountRateTypesId
		{
			get { return _discountRateTypesId; }
			set
			{
				// Follows the same Guid.Empty-to-null rule as MarkupRateTypesId.
				if ((_discountRateTypesId != value))
				{
					if ((value == Guid.Empty) && (_discountRateTypesId.HasValue))
					{
						_discountRateTypesId = null;
					}
					else if ((value != Guid.Empty))
					{
						_discountRateTypesId = value;
					}
					OnPropertyChanged(() => DiscountRateTypesId);
				}
			}
		}

		public Guid FacilitiesId
		{
			get { return _facilitiesId; }
			// Assigns without raising a change notification, unlike the other settable properties.
			set { _facilitiesId = value; }
		}

		public MarkupCalculationMethod MarkupCalculationMethod
		{
			get { return _markupCalculationMethod; }
			set
			{
				Set(ref _markupCalculationMethod, value, "MarkupCalculationMethod");
			}
		}


		#region Constructors
		public ProductCategoryType()
		{
		}

		public ProductCategoryType(CostProductCategoryEnum productType, Guid facilitiesId, MarkupCalculationMethod markupCalculationMethod)
			: this()
		{
			_productType = productType;
			_facilitiesId = facilitiesId;
			_markupCalculationMethod = markupCalculationMethod;
		}

		/// <summary>
		/// Stores the given ids unchanged, so a Guid.Empty passed here is kept rather than turned
		/// into null as the setters would do.
		/// </summary>
		public ProductCategoryType(Guid id, CostProductCategoryEnum productType, Guid? markupRateTypesId, Guid? discountRateTypesId, Guid facilitiesId, MarkupCalculationMethod markupCalculationMethod, SqlBinary timeStamp)
			: base(id)
		{
			this._productType = productType;
			this._markupRateTypesId = markupRateTypesId;
			this._discountRateTypesId = discountRateTypesId;
			this._facilitiesId = facilitiesId;
			this._markupCalculationMethod = markupCalculationMethod;
			TimeStamp = timeStamp;
		}

		/// <summary>
		/// Copies only these five values; Id and TimeStamp are not taken from source. A null source
		/// throws NullReferenceException.
		/// </summary>
		public ProductCategoryType(ProductCategoryType source)
		{
			_productType = source.ProductType;
			_markupRateTypesId = source.MarkupRateTypesId;
			_discountRateTypesId = source.DiscountRateTypesId;
			_facilitiesId = source.FacilitiesId;
			_markupCalculationMethod = source.MarkupCalculationMethod;
		}
		#endregion  // Constructors

		public Guid ParentId
		{
			get { return FacilitiesId; }
		}
	}
}
