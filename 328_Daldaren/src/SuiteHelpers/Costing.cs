/*
 * Gathers cost, price, cost method and stock status for inventory materials from the external
 * material API. Public entry points resolve a MaterialHandle from the inventory material and pick
 * a cost category, either the one given or the organization's default. They convert lengths into
 * the API's units with UnitsFactory and mostly delegate to GetPieceCosting, which builds the piece
 * request and turns -1 costs and prices into 0. Unit bases returned by the API are translated into
 * the program's CostMethod values. Several entry points return None or null when
 * ConfigurationRouter.ReadFromDB is off.
 */
using System;
using System.Linq;
using LormeNix.Materials;
using Daldaren.Materials;
using Daldaren.Configuration;
using LormeNix.Common;
using LormeNix.Materials.API;
using Daldaren.Shared;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.API.DTO;
using LormeNix.Entity.Facility.BusinessEntities;
using LormeNix.Utilities;

namespace Daldaren.SuiteHelpers
{
	/// <summary>
	/// This is the defacto standard for getting all costing information in both Struc-Calc and Truss Calc
	/// </summary>
	public static class Costing
	{
		/// <summary>
		/// Returns the cost category with the given id, or null when the
		/// configuration is not read from the database.
		/// </summary>
		public static CostCategoryHandle GetMaterialCostCategory(Guid id)
		{
			if (ConfigurationRouter.ReadFromDB)
			{
				return MaterialApi.Instance.GetMaterialCostCategory(id);
			}
			else
			{
				return null;
			}
		}

		[Obsolete("Use GetMaterialCostCategory(IFacilityAccessor facilityAccessor, CostCategory costCategory = null) instead.")]
		internal static CostCategoryHandle GetMaterialCostCategory(IOrganization organization, CostCategory costCategory = null)
		{
			// In this overload and the next, only an explicit category goes through the ReadFromDB
			// check of the Guid overload; the default-category lookup calls the API directly in
			// either mode.
			if (costCategory == null)
			{
				return MaterialApi.Costs.GetDefaultMaterialCostCategory(organization);
			}

			return GetMaterialCostCategory(costCategory.ID);
		}

		internal static CostCategoryHandle GetMaterialCostCategory(IFacilityAccessor facilityAccessor, CostCategory costCategory = null)
		{
			// The facility accessor is read only in this branch, for its organization, so it is
			// not touched when a category is given.
			if(costCategory == null)
			{
				return MaterialApi.Costs.GetDefaultMaterialCostCategory(facilityAccessor.Organization);
			}

			return GetMaterialCostCategory(costCategory.ID);
		}

		/// <summary>
		/// Calculates the cost method for a given length and material suppressed given the available material
		/// are in stock and a cost has been set.
		/// </summary>
		/// <param name="invMat"></param>
		/// <param name="length"></param>
		/// <returns> Returns UnitBaseHandle.None if errors occur.
		/// </returns>
		public static UnitBaseHandle GetSuiteCostMethod(MaterialSelection invMat,
                float length)
		{
			// Returns None in each failure case: database reading off, an application category
			// that does not map, or no material or consider list found. The consider list is
			// fetched by the selection's consider-list ID under the mapped category.
			if(!ConfigurationRouter.ReadFromDB)
			{
				return UnitBaseHandle.None;
			}

			UnitBaseHandle result = UnitBaseHandle.None;

			Guid appCat;

			if (invMat.AppCat.MapToSuiteAppCat(out appCat))
			{
				MaterialHandle material = Materials.GetMaterialHandle(invMat.SelectedInventoryMaterial);
				ConsiderGroupHandle considerGroup = MaterialApi.MaterialLists.GetConsiderList(invMat.SelectedInventoryConsiderList.ID, appCat, true);
				

				if(material != null && considerGroup != null)
				{
					result = MaterialApi.Costs.GetMaterialLengthCostMethod(material, considerGroup, length, StockLengthUsageTypes.Regular);
				}
			}
			
			return result;
		}


		public static IProductCosting GetAdditionalMaterialCosting(IInventoryMaterial structureMaterial,
					float stockLength,	IFacilityAccessor facilityAccessor, CostCategory costCategory, IMaterialCostWastageSelection costWastageInfo)
		{
            float totalCost = 0.0f;
            float totalPrice = 0.0f;
            // The method stays Piece for every result here, even when the API priced the material
            // in another unit base.
            var costMethod = CostMethod.Piece;
			MaterialHandle material = Materials.GetMaterialHandle(structureMaterial);
			if (material != null)
			{
                var costCategoryHandle = GetMaterialCostCategory(facilityAccessor, costCategory);
				var suiteMaterialSettings = new SuiteMaterialSettings {MaterialCategoryID = material.MaterialCategoryID,
                   CostingWastageSchemeID = costWastageInfo.GetCostWastageSchemeId(),
                   ProductType = Costing.MaterialProductType.Item};
				// The stock length is converted into API units and priced with Assigned usage, as
				// an Item, under the caller's costing wastage scheme.
				float suiteStockLength = UnitsFactory.DefaultInstance.DistanceToSuite(stockLength);
				var price = GetPieceCosting(material, suiteStockLength, StockLengthUsageTypes.Assigned, costCategoryHandle, null, suiteMaterialSettings);
				return new ProductCosting((float) price.Cost, (float) price.UnitCost, (float) price.Price, (float) price.UnitPrice, costMethod);
			}

			// Without a material handle, every amount is zero and costWastageInfo is not read.
			return new ProductCosting(totalCost, 0.0f, totalPrice, 0.0f, costMethod);
		}

		public static IProductCosting GetProductCosting(IInventoryMaterial structureMaterial,
			float stockLength, IFacilityAccessor facilityAccessor, CostCategory costCategory, 
			UnitBaseHandle unitBasedHandle)
		{
			float totalCost = 0.0f;
			float totalPrice = 0.0f;
			CostMethod costMethod = CostMethod.Piece;
			MaterialHandle material = Materials.GetMaterialHandle(structureMaterial);
			if (material != null)
			{
				CostCategoryHandle costCategoryHandle = GetMaterialCostCategory(facilityAccessor, costCategory);
				ProductCostHandle productCost = MaterialApi.Costs.GetProductCost(costCategoryHandle, material);
				if (productCost != null)
				{
					// Stock-length products are priced from a single matching entry of the
					// product's length list.
					if (productCost.CostingMethod == CostingMethod.StockLength)
					{
						// Special case to account for variations in stock length costing
						LengthCostHandle desiredLengthCost = null;
						foreach (LengthCostHandle lengthCost in productCost.LengthCostCollection)
						{
							// With a positive stock length, an entry matches when its length,
							// converted back from API units, is within Units.ToleranceDistance;
							// for example, a converted entry of 143.99 matches a request of 144 if
							// the tolerance exceeds 0.01. With no positive length, the first
							// over-length entry is taken instead. The loop stops at the first
							// match.
							if(stockLength > 0)
							{
								if(System.Math.Abs(UnitsFactory.DefaultInstance.DistanceFromSuite(lengthCost.StockLength) - stockLength) < Units.ToleranceDistance)
								{
									desiredLengthCost = lengthCost;
								}
							}
							else if(lengthCost.IsOverLength)
							{
								desiredLengthCost = lengthCost;
							}
							
							if(desiredLengthCost != null)
							{
								break;
							}
						}

						// If no entry matched, cost and price stay zero and the method stays
						// Piece.
						if(desiredLengthCost != null)
						{
							// A stock length less than the tolerance above zero is priced at
							// Units.TolTwelveInchToInternal instead, converted into API units in
							// the same way as a real length.
							float length = stockLength.IsGreaterThan(0, Units.ToleranceDistance) ? UnitsFactory.DefaultInstance.DistanceToSuite(stockLength) : UnitsFactory.DefaultInstance.DistanceToSuite(Units.TolTwelveInchToInternal);
							MaterialApi.Costs.GetMaterialPricing((LormeNix.Materials.ModelAccess.Interface.IMaterialProduct)material, desiredLengthCost, out totalCost, out totalPrice, length);
							costMethod = ConvertSuiteCostMethod(UnitBaseHandle.Get(desiredLengthCost.UnitBaseType, false));
						}
					}
					else
					{
						// Only this branch uses unitBasedHandle. The reported method is the
						// product cost's own unit base, which may differ from the one used for the price.
						MaterialApi.Costs.GetProductPricing(productCost, unitBasedHandle, out totalCost, out totalPrice);
						costMethod = ConvertSuiteCostMethod(UnitBaseHandle.Get(productCost.UnitBaseType, false));
					}
				}
			}
			// Unit cost and unit price are returned as zero from this method.
			return new ProductCosting(totalCost, 0.0f, totalPrice, 0.0f, costMethod);
		}

		/// <summary>
		/// Unit bases without a case here, such as None, come back as Piece.
		/// </summary>
		private static CostMethod ConvertSuiteCostMethod(UnitBaseHandle suiteCostMethod)
		{
			if( suiteCostMethod == UnitBaseHandle.Actual_Volume)
			{
				return CostMethod.ActualVolume;
			}
			else if(suiteCostMethod == UnitBaseHandle.AreaSmall)
			{
				return CostMethod.Area;
			}
			else if(suiteCostMethod == UnitBaseHandle.Box)
			{
				return CostMethod.Box;
			}
			else if(suiteCostMethod == UnitBaseHandle.Length)
			{
				return CostMethod.Length;
			}
			else if(suiteCostMethod == UnitBaseHandle.Nominal_Volume)
			{
				return CostMethod.NominalValue;
			}
			else if(suiteCostMethod == UnitBaseHandle.Piece)
			{
				return CostMethod.Piece;
			}
			else if(suiteCostMethod == UnitBaseHandle.Weight)
			{
				return CostMethod.Weight;
			}
			else
			{
				return CostMethod.Piece;
			}
		}

		/// <summary>
		/// Several methods collapse onto Piece here, so a round trip can lose information: Plate
		/// becomes Piece and ConvertSuiteCostMethod turns that back into Piece, while Area goes to
		/// AreaSmall and back to Area.
		/// </summary>
		public static UnitBaseHandle GetSuiteCostMethod(CostMethod costMethod)
		{
			switch (costMethod)
			{
				case CostMethod.ActualVolume:
					return UnitBaseHandle.Actual_Volume;
				case CostMethod.Area:
					return UnitBaseHandle.AreaSmall;
				case CostMethod.Box:
					return UnitBaseHandle.Box;
				case CostMethod.Length:
					return UnitBaseHandle.Length;
				case CostMethod.LinealFoot:
					return UnitBaseHandle.Piece;
				case CostMethod.NominalValue:
					return UnitBaseHandle.Nominal_Volume;
				case CostMethod.PerItem:
					return UnitBaseHandle.Piece;
				case CostMethod.Piece:
					return UnitBaseHandle.Piece;
				case CostMethod.Plate:
					return UnitBaseHandle.Piece;
				case CostMethod.Weight:
					return UnitBaseHandle.Weight;
				default:
					return UnitBaseHandle.Piece;
			}
		}

		public static UnitBaseHandle GetSuiteCostMethod(this MaterialSelection invMat, IFacilityAccessor facilityAccessor)
		{
			if(!ConfigurationRouter.ReadFromDB)
			{
				return UnitBaseHandle.None;
			}

			Guid appCat;
			// The mapped application category only decides whether to go on. The cost itself is
			// looked up in the facility organization's default category, for the selection's
			// SuiteMaterial.
			if (invMat.AppCat.MapToSuiteAppCat(out appCat))
			{
				CostCategoryHandle costCategoryHandle = GetMaterialCostCategory(facilityAccessor);
				ProductCostHandle productCost = MaterialApi.Costs.GetProductCost(costCategoryHandle, invMat.SelectedInventoryMaterial.SuiteMaterial);
				if (productCost != null)
				{
					return UnitBaseHandle.Get(productCost.UnitBaseType);
				}
			}
			return UnitBaseHandle.None;
		}

		public static bool IsMaterialInStock(IInventoryMaterial material, IFacilityAccessor facilityAccessor,
			float stockLength = 0.0f, CostCategory costCategory = null)
		{
			MaterialHandle suiteMaterial = Materials.GetMaterialHandle(material);

			// An inventory material with no handle counts as out of stock.
			if (suiteMaterial == null)
			{
				return false;
			}

			bool result = false;
			CostCategoryHandle costCategoryHandle = GetMaterialCostCategory(facilityAccessor, costCategory);
			// Covert the length to suite unit value
			float suiteLength = UnitsFactory.DefaultInstance.DistanceToSuite(stockLength);

			// For stock-length categories with a positive length, the exact length must be listed
			// and marked stocked. A length of 0, the default, skips this branch and asks IsInStock
			// instead.
			if (Materials.GetMaterialCategory(suiteMaterial.MaterialCategoryID).IsStockLength && suiteLength > 0.0f)
			{
				// We need to see whether this exact length is stocked
				result = MaterialApi.Costs.GetMaterialStockLengths(suiteMaterial, costCategoryHandle)
					.Any(l => 
						{
							return l.StockLength.IsEqual(suiteLength, Units.ToleranceDistance) && l.IsStocked;
						}
					);
			}
			else
			{
				// Find I we have this in stock
				result = MaterialApi.Costs.IsInStock(suiteMaterial, suiteLength, costCategory:costCategoryHandle);
			}

			return result;
		}



		#region New Code


		public static IProductCosting GetCosting(MaterialHandle material, IFacilityAccessor facilityAccessor,
			SuiteMaterialSettings materialSettings)
		{
			// Uses the organization's default category, Assigned usage and no effective date.
			CostCategoryHandle costCategory = MaterialApi.Costs.GetDefaultMaterialCostCategory(facilityAccessor.Organization);

			return GetCosting(material, costCategory, materialSettings, StockLengthUsageTypes.Assigned, null);
		}

		/// <summary>
		/// Returns a IProductCosting for a given material in a given units base
		/// </summary>
		public static IProductCosting GetCosting(MaterialHandle material, 
			CostCategoryHandle costCategory, SuiteMaterialSettings materialSettings,
			StockLengthUsageTypes usage = StockLengthUsageTypes.Assigned, EffectiveDateHandle effectiveDate = null)
		{
			// Passes a length of 0 rather than a stock length; the unit base that the API reports
			// decides the returned cost method.
			MaterialPieceCost cost = GetPieceCosting(material, 0.0f, usage, costCategory, effectiveDate, materialSettings);
			var costMethod = ConvertSuiteCostMethod(cost.UnitBase);
			return new ProductCosting((float)cost.Cost, (float)cost.UnitCost, (float)cost.Price, (float)cost.UnitPrice, costMethod);
		}


		/// <summary>
		/// Returns an IStockLengthProductCosting for the given material.
		///
		///		The CostMethod and CostStockLength of the return IStockLengthProductCosting will contain a
		///		valid price if a price is set on Suite.  If a cost is not set in suite CostMethod, Cost,
		///		and CostStockLength will all be zero.
		/// </summary>
		/// <param name="material">
		///		A material from Suite
		/// </param>
		/// <param name="length">
		///		The desired length
		/// </param>
		/// <returns>
		/// An IStockLengthProductCosting for suite
		/// returns null if suite is turned off.
		/// </returns>
		public static IStockLengthProductCosting GetStockLengthCosting(MaterialHandle material, float length, StockLengthUsageTypes usage,
			CostCategoryHandle costCategory, EffectiveDateHandle effectiveDate = null, SuiteMaterialSettings suiteRoundingSettings = null)
		{
			if (!ConfigurationRouter.ReadFromDB)
            {
				return null;
			}

			MaterialPieceCost cost = GetPieceCosting(material, length, usage, costCategory, effectiveDate, suiteRoundingSettings);
			var costMethod = ConvertSuiteCostMethod(cost.UnitBase);
			// The stock length chosen by the API is converted from API units back into the
			// program's distance units before it is returned.
			float suiteCostStockLength = UnitsFactory.DefaultInstance.DistanceFromSuite(cost.StockLength);

			return new StockLengthProductCosting((float) cost.Cost, (float) cost.UnitCost, (float) cost.Price, (float) cost.UnitPrice,
				costMethod, suiteCostStockLength);
		}

		private static LormeNix.Materials.Common.CostConsumptionProductType ConvertToSuiteProductType(Costing.MaterialProductType productType)
		{
			// Only the truss and wall types have their own consumption type. Item and every other
			// value, including Equipment, Joist, Wood and Sheet, fall to Item.
			switch (productType)
			{
				case Costing.MaterialProductType.RoofTruss:
					return CostConsumptionProductType.Roof;

				case Costing.MaterialProductType.FloorTruss:
					return CostConsumptionProductType.Floor;

				case Costing.MaterialProductType.Wall:
					return CostConsumptionProductType.Wall;

				case Costing.MaterialProductType.Item:
				default:
					return CostConsumptionProductType.Item;

			}
		}

		private static MaterialPieceCost GetPieceCosting(MaterialHandle material, float length, 
				StockLengthUsageTypes usage, CostCategoryHandle costCategory,
				EffectiveDateHandle effectiveDate, SuiteMaterialSettings suiteMaterialSettings)
		{
			// Setup Cost Category
			CostCategoryHandle costCategoryHandle = costCategory;
			// Missing settings are replaced by a default instance, whose ProductType is Item
			// because Item is the enum's zero value.
			if (suiteMaterialSettings == null)
			{
				suiteMaterialSettings = new SuiteMaterialSettings();
			}
			DateTime? costingEffectiveDate = (effectiveDate == null) ? null : (DateTime?) effectiveDate.DateTime;
			var pieceInfo = new MaterialPieceInfo(material, 0.0f, 0.0f, length, usage, suiteMaterialSettings.RoundingWastageSchemeID,
					suiteMaterialSettings.EntityTypeID, suiteMaterialSettings.MemberType, suiteMaterialSettings.ApplicationCategoryID,
					suiteMaterialSettings.MaterialCategoryID, false, suiteMaterialSettings.CostingWastageSchemeID, ConvertToSuiteProductType(suiteMaterialSettings.ProductType));
			MaterialPieceCost cost = MaterialApi.Costs.GetMaterialPieceCost(pieceInfo, costCategoryHandle, costingEffectiveDate,
				false, true);
			// A cost or price of -1 from the API becomes 0, so callers see zero; unit cost and
			// unit price are left as returned.
			cost.Cost = (cost.Cost == -1) ? 0.0f : cost.Cost;
			cost.Price = (cost.Price == -1) ? 0.0f : cost.Price;
			return cost;
		}


    #endregion New Code
		/// <summary>
		/// Item to Joist take the implicit values 0 to 5, so the explicit Wood = 6 and Sheet = 7
		/// continue the sequence with no gap or clash.
		/// </summary>
		public enum MaterialProductType
        {
			Item,
			RoofTruss,
			FloorTruss,
			Wall,
			// Posts and adjustable columns (part 314), costed as items.
			Equipment,
			// Floor trusses of part 006 (joists), costed as items.
			Joist,
			// Part 186's per-item materials: wood (lumber), and sheets (with fasteners and angles
			// or straps under a material management costing scheme).
			Wood = 6,
			Sheet = 7
		}
	}

	/// <summary>
	/// Holds the settings carried into the piece request built by GetPieceCosting. Properties left
	/// unset go to the API with their default values, and ProductType defaults to Item.
	/// </summary>
	public class SuiteMaterialSettings
	{
		public Guid RoundingWastageSchemeID { get; set; }

		public Guid EntityTypeID { get; set; }

		public Guid MaterialCategoryID { get; set; }

		public Guid ApplicationCategoryID { get; set; }

		public LormeNix.EntityTypes.EntityTypeMember MemberType { get; set; }

		public Guid CostingWastageSchemeID { get; set; }

		public Costing.MaterialProductType ProductType { get; set; }
	}
}
