/*
 * Holds one cost-consumption wastage rule: a material category, a product type and a float cost
 * value, added to the IDs, obsolete flag and SqlBinary timestamp kept by the RoundingWastageRule
 * base. The full constructor fills every field from given values, while the other two start an
 * empty rule or one tied to a scheme.
 */
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
	[System.Serializable]
	public class CostWastageRule : RoundingWastageRule, ICostWastageRule
	{
		private System.Guid _materialCategoriesID;
		private CostConsumptionProductTypeEnum _productType;
		private float _costValue;

		public CostWastageRule()
		{
		}

		public CostWastageRule(CostWastageScheme scheme) : base(scheme)
		{
		}

		public CostWastageRule(System.Guid rulesID, System.Guid schemesID, System.Guid materialCategoriesID, CostConsumptionProductTypeEnum productType, float costValue, bool isObsolete, SqlBinary timestamp) : base(rulesID, schemesID, isObsolete, timestamp)
		{
			_materialCategoriesID = materialCategoriesID;
			_productType = productType;
			_costValue = costValue;
		}

		/// <summary>
		/// Has no setter, so only the full constructor gives it a value; the other constructors
		/// leave it Guid.Empty.
		/// </summary>
		public System.Guid MaterialCategoriesID
		{
			get { return _materialCategoriesID;}
		}

		public CostConsumptionProductTypeEnum ProductType
		{
			get { return _productType;}
			set { Set(ref _productType, value); }
		}

		public float CostValue
		{
			get { return _costValue;}
			set { Set(ref _costValue, value); }
		}
	}
}
