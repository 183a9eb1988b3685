/*
 * Wraps a FacilityPartCodeModel and resolves its material product once, at construction, through
 * MaterialApi.Definitions.FindProduct. Key and ParentKey are read from that product. PartCode and
 * StockLength read straight through to the facility part code.
 */
using System;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public class DisplayPartCode
	{
		private readonly IMaterialProduct _materialProduct;
		public IMaterialProduct Material { get { return _materialProduct; } }
		/// <summary>
		/// Key is the product's own key, while ParentKey is the product's MaterialKey.
		/// </summary>
		public MaterialKey Key { get { return _materialProduct.Key; } }
		public MaterialKey ParentKey { get { return _materialProduct.MaterialKey; } }

		private readonly FacilityPartCodeModel _facilityPartCode;
		public FacilityPartCodeModel FacilityPartCode { get { return _facilityPartCode; } }
		public string PartCode { get { return _facilityPartCode.PartCode.Text; } }
		public float StockLength { get { return _facilityPartCode.StockLength.Length; } }

		public DisplayPartCode(FacilityPartCodeModel facilityPartCode)
		{
			// Rejecting null here lets every getter dereference the model without further checks.
			if (facilityPartCode == null)
			{
				throw new ArgumentNullException("facilityPartCode");
			}

			_facilityPartCode = facilityPartCode;
			_materialProduct = MaterialApi.Definitions.FindProduct(facilityPartCode.MaterialKey);
		}
	}
}
