/*
 * Serves as the base for cost items of user-defined materials. It keeps the material handle next
 * to what MaterialCostItem stores and reads the material's property values by field name. The
 * public constructor serves standalone items, and the protected one also passes an aggregate
 * handle to the base.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{

	public abstract class UserDefinedCostItem : MaterialCostItem
	{
		private readonly UserDefinedMaterialHandle _userDefinedMaterial;

		public UserDefinedMaterialHandle UserDefinedMaterial
		{
			get
			{
				return _userDefinedMaterial;
			}
		}

		public string this[string fieldName]
		{
			get
			{
				PropertyValueHandle propertyValue = _userDefinedMaterial.Properties.Find(fieldName);
				// A missing field returns an empty string, so callers cannot tell an absent field
				// from an empty one.
				return propertyValue != null ? propertyValue.Value : string.Empty;
			}
		}

		public UserDefinedCostItem(UserDefinedMaterialHandle userDefinedMaterial, ICostInfo costInfo, string tooltip) :
			base(userDefinedMaterial, costInfo, tooltip)
		{
			// The base constructor has already run with the same argument before this null check.
			_userDefinedMaterial = userDefinedMaterial ?? throw new ArgumentNullException("userDefinedMaterial");
		}
		protected UserDefinedCostItem(AggregateProductHandle aggregateHandle, UserDefinedMaterialHandle userDefinedMaterial, ICostInfo costInfo, string tooltip) :
			base(aggregateHandle, userDefinedMaterial, costInfo, tooltip)
		{
			_userDefinedMaterial = userDefinedMaterial ?? throw new ArgumentNullException("userDefinedMaterial");
		}
	}
}
