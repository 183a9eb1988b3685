using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
	/// <summary>
	/// Stateless helpers that turn MaterialCost entries into MaterialCostData rows for the report
	/// engine. They also classify costs by material category and adjust price units and display
	/// hints when the internal units are English.
	/// </summary>
	internal static class ResultsHelper
	{
		#region Constants

		const string CostGroupParameter = "CostGroup";	
		const string EffectiveDateParameter = "EffectiveDate";

		#endregion Constants

		#region GetMaterialCosts
		/// <summary>
		/// Fetches the MaterialCosts of the requested CostGroup, or the default/current CostGroup at the 
		/// requested EffectiveDate. Does not refresh the DB.
		/// </summary>
		/// <param name="command">CostGroup and EffectiveDate parameter values to filter upon.</param>
		/// <returns>Returns the MaterialCosts that match the criteria.</returns>
		internal static IEnumerable<MaterialCost> GetMaterialCosts(LormeNixOutputCommand command)
		{
            CostCategoryHandle costCategory = null;
			DateTime? effectiveDate = null;

			// fetch the param values
			Guid CostCategoryKey = command.Parameters.GetParameterValue<Guid>(CostGroupParameter, Guid.Empty);
			// Guid.Empty stands for "not supplied". In that case costCategory stays null and the
			// API is left to pick the group, which the summary describes as the default or current
			// one.
			if (CostCategoryKey != Guid.Empty)
			{
				costCategory = MaterialApi.Costs.GetCostCategory(CostCategoryKey);
			}
			Guid dateParamKey = command.Parameters.GetParameterValue<Guid>(EffectiveDateParameter, Guid.Empty);
			// Same convention as the cost group: a missing date parameter leaves effectiveDate
			// null rather than defaulting it here.
			if (dateParamKey != Guid.Empty)
			{
				effectiveDate = MaterialApi.Costs.GetEffectiveDate(dateParamKey);
			}

            // Either argument may be null. A null here means "no filter chosen" and is not an
            // error.
            return MaterialApi.Costs.GetMaterialCostsEx(costCategory, effectiveDate);
		}
  
		/// <summary>
		/// matCostCategoryID must be a GUID string. new Guid throws ArgumentNullException on null
		/// and FormatException on other text. organizationID is not read.
		/// </summary>
		internal static IEnumerable<MaterialCost> GetMaterialCosts(String organizationID, String matCostCategoryID, String matCategory, DateTime effectiveDate)
		{
			// NOTE: matCategory is unused in the implementation.
            CostCategoryHandle matCostCategory = MaterialApi.Costs.GetCostCategory(new Guid(matCostCategoryID));
            return MaterialApi.Costs.GetMaterialCostsEx(matCostCategory, effectiveDate, true);
		}
		#endregion GetMaterialCosts

		#region Helper Methods

		/// <summary>
		/// Translates the <c>Usage</c> value into a user-presentable string.
		/// </summary>
		/// <param name="usage">The <c>Usage</c> value to translate.</param>
		/// <returns>The user-presentable string representation of the <c>Usage</c> value.</returns>
		internal static String UsageString(Usage usage)
		{
			// Only the exact flag combinations listed produce text. Any value with other bits set,
			// or none, falls to the default and yields an empty string.
			switch (usage)
			{
				case Usage.Precut:
					return "P";
				case Usage.Precut | Usage.Regular:
					return "P, R";
				case Usage.Precut | Usage.Regular | Usage.TurboWeb:
					return "P, R, T";
				case Usage.Precut | Usage.TurboWeb:
					return "P, T";
				case Usage.Regular:
					return "R";
				case Usage.Regular | Usage.TurboWeb:
					return "R, T";
				case Usage.TurboWeb:
					return "T";
				case Usage.None:
			    default:
					return "";
			}
		}

		/// <summary>
		/// Determines if the MaterialCost is relevant for reporting.<br/>
		/// "Reportable" materials are any Stocked materials, any that are used for costing, 
		/// or any with a non-zero wholesale or retail value, that are also part of an inventory.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if material is stocked, is used for costing, or has a non-zero wholesale or retail value, and is in an inventory; <c>false</c> otherwise.</returns>
		internal static bool IsReportable(MaterialCost matCost)
		{
            // Any one of the four checks qualifies the item. A zero or negative Price or Cost does
            // not count.
            bool reportable = false;
            
            // In Stock
            reportable |= matCost.IsStocked;

            // Used for Costing
            reportable |= matCost.IsUsedForCosting;

            // Retail Price
            reportable |= (matCost.Price > 0);

            // Wholesale Price
            reportable |= (matCost.Cost > 0);

            // if we have qualified as reportable,
            // confirm the item is "stocked" as part of any inventories
            if (reportable)
            {
                // This overwrites rather than combines, so an item that qualified is still dropped
                // if it is in no inventory. The inventory lookup runs only for items that already
                // qualified.
                reportable = MaterialApi.Instance.IsMaterialInInventory(matCost);
            }

		    return reportable;
		}

		/// <summary>
		/// Determines if the provided MaterialCost is dimensional timber.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is dimensional timber; <c>false</c> otherwise.</returns>
		internal static Boolean IsDimensional(MaterialCost matCost)
		{
			return IsMaterialType(matCost, MaterialCategoryKey.TimberTypeId);
		}

		/// <summary>
		/// Each Is* check below delegates to IsMaterialType, so a null matCost yields false rather
		/// than throwing.
		/// </summary>
		internal static bool IsOddSize(MaterialCost matCost)
		{
		    return IsMaterialType(matCost, MaterialCategoryKey.OddSizeTypeId);
		}

		internal static bool IsHybrid(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.HybridTypeId));
		}

        internal static bool IsConnectorPlate(MaterialCost matCost)
        {
            return (IsMaterialType(matCost, MaterialCategoryKey.PlateTypeId));
        }

        /// <summary>
		/// Determines if the provided MaterialCost is an I-Shape EWP.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is an I-Shape EWP; <c>false</c> otherwise.</returns>
		internal static bool IsIShapeEWP(MaterialCost matCost)
		{
			return (IsMaterialType(matCost, MaterialCategoryKey.IShapeEWPTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a Rectangular EWP.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a Rectangular EWP; <c>false</c> otherwise.</returns>
		internal static bool IsRectangularEWP(MaterialCost matCost)
		{
			return (IsMaterialType(matCost, MaterialCategoryKey.RectangularEWPTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a Metal Fastener.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a Metal Fastener; <c>false</c> otherwise.</returns>
		internal static bool IsFastener(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.FastenerTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a Hanger.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a Hanger; <c>false</c> otherwise.</returns>
		internal static Boolean IsHanger(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.HangerTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a HangerAssembly.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a HangerAssembly; <c>false</c> otherwise.</returns>
		internal static Boolean IsHangerAssembly(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.HangerAssemblyTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a MetalWeb.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a MetalWeb; <c>false</c> otherwise.</returns>
		internal static Boolean IsMetalweb(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.MetalWebTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a ShearPanel.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a ShearPanel; <c>false</c> otherwise.</returns>
		internal static Boolean IsShearPanel(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.ShearPanelTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a Stabilizer.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a Stabilizer; <c>false</c> otherwise.</returns>
		internal static bool IsStabilizer(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.StabilizerTypeId));
		}

        /// <summary>
		/// Determines if the provided MaterialCost is a Sheet.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a Sheet; <c>false</c> otherwise.</returns>
		internal static bool IsSheet(MaterialCost matCost)
		{
            return (IsMaterialType(matCost, MaterialCategoryKey.SheetTypeId));
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a StockLengthUDM.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a StockLengthUDM; <c>false</c> otherwise.</returns>
		internal static bool IsStockLengthUDM(MaterialCost matCost)
		{
		    // Stock-length and non-stock-length UDMs are split only by the IsStockLength flag.
		    // Every UDM therefore falls into exactly one of the two.
		    return IsUDM(matCost) && matCost.IsStockLength;
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a NonStockLengthUDM.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a NonStockLengthUDM; <c>false</c> otherwise.</returns>
		internal static Boolean IsNonStockLengthUDM(MaterialCost matCost)
		{
		    return IsUDM(matCost) && !matCost.IsStockLength;
		}

        /// <summary>
        /// Determines if the provided MaterialCost is a Steel Beam.
        /// </summary>
        /// <param name="matCost">The MaterialCost to evaluate.</param>
        /// <returns><c>true</c> if the MaterialCost is a Steel;<br/>
        /// <c>false</c> otherwise.</returns>
        internal static bool IsSteel(MaterialCost matCost)
        {
            return IsMaterialType(matCost, MaterialCategoryKey.SteelBeamTypeId);
        }
		#endregion Helper Methods

		#region Private Helpers

		/// <summary>
		/// Determines if the provided MaterialCost is of the requested material type, specified via matCatId.
		/// </summary>
		/// <param name="matCatId"></param>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns>Returns <c>true</c> if the material type is the same as the specified parameter type; <c>false</c> otherwise.</returns>
		private static bool IsMaterialType(MaterialCost matCost, Guid matCatId)
		{
            // A null cost returns false. Otherwise the decision rests only on the category key in
            // the cost's key, not on the handle type.
            return (matCost != null && matCost.Key.MaterialKey.MaterialCategoryKey == matCatId);
		}

		/// <summary>
		/// Determines if the provided MaterialCost is a User Defined Material.
		/// </summary>
		/// <param name="matCost">The MaterialCost to evaluate.</param>
		/// <returns><c>true</c> if MaterialCost is a User Defined Material; <c>false</c> otherwise.</returns>
		private static Boolean IsUDM(MaterialCost matCost)
		{
            // The decision rests on the handle's runtime type, not on the category key used by
            // IsMaterialType.
            return (matCost.Material.Handle is UserDefinedMaterialHandle);
		}
		#endregion Private Helpers

		#region CreateSpecific_MaterialData


		/// <summary>
		/// Returns null unless the cost is a StockLengthMaterialCost. The size, species and grade
		/// fields are filled only for the four handle kinds below; other handles leave them unset.
		/// </summary>
		public static MaterialCostData CreateStockLengthMaterialCostData(MaterialCost materialCost)
		{
			MaterialCostData matCostResult = null;

			if (materialCost is StockLengthMaterialCost)
			{
			    var slst = (StockLengthMaterialCost)materialCost;
			    // The category model is fetched per call, once for each row built.
			    var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(slst.Key.MaterialKey.MaterialCategoryKey);
                matCostResult = new MaterialCostData()
                {
                    MaterialCategory = matCat.Name,
                    Name = materialCost.Material.Name,
                    Id = slst.Key.MaterialKey.EntityID,
					Description = materialCost.Material.Description,
                    Cost = SetCost(slst.Cost, materialCost.CostingBasedUnit),
                    Price = SetCost(slst.Price, materialCost.CostingBasedUnit),
                    CostPer = materialCost.CostingBasedUnit.ToString(),
                    InStock = materialCost.IsStocked,
                    IsStockLength = matCat.IsStockLength,
                    IsUsedForCosting = materialCost.IsUsedForCosting,
                    Length = slst.StockLength,
                    Usage = slst.LengthUsage,
                    DisplayedUsage = UsageString(slst.LengthUsage),
                    IsOverLength = slst.IsOverLength,
                    IsRandom = slst.IsRandomLength,
                    CostType = SetCostType(materialCost.CostingBasedUnit),
                    CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
                };

			    // Sawn timber and UDM rectangular timber report nominal dimensions. The EWP
			    // branches below report manufactured dimensions instead.
			    if (materialCost.Material.Handle is TimberHandle)
			    {
                    var timberLength = ((TimberHandle)materialCost.Material.Handle);
			        matCostResult.Size = timberLength.Size;
			        matCostResult.Width = timberLength.NominalWidth;
			        matCostResult.Depth = timberLength.NominalDepth;
			        matCostResult.Species = timberLength.SpeciesAbbr;
			        matCostResult.Grade = timberLength.Grade;
			    }
                else if (materialCost.Material.Handle is UDMRectangularTimberHandle)
                {
                    var udmTimbLength = ((UDMRectangularTimberHandle)materialCost.Material.Handle);
                    matCostResult.Size = udmTimbLength.Size;
                    matCostResult.Width = udmTimbLength.NominalWidth;
                    matCostResult.Depth = udmTimbLength.NominalDepth;
                    matCostResult.Species = udmTimbLength.SpeciesAbbr;
                    matCostResult.Grade = udmTimbLength.Grade;
                }
                else if (materialCost.Material.Handle is IShapeEWPHandle)
                {
                    // I-shape EWP sets no Species, so that field stays at its default for these
                    // rows.
                    IShapeEWPHandle iShape = (IShapeEWPHandle)materialCost.Material.Handle;
                    matCostResult.Size = iShape.Size;
                    matCostResult.Width = iShape.ManufactureWidth;
                    matCostResult.Depth = iShape.ManufactureDepth;
                    matCostResult.Grade = iShape.Grade;
                }
                else if (materialCost.Material.Handle is RectangularEWPHandle)
                {
                    RectangularEWPHandle rectEwp = (RectangularEWPHandle)materialCost.Material.Handle;
                    matCostResult.Size = rectEwp.Size;
                    matCostResult.Width = rectEwp.ManufactureWidth;
                    matCostResult.Depth = rectEwp.ManufactureDepth;
                    matCostResult.Species = rectEwp.Species;
                    matCostResult.Grade = rectEwp.Grade;
                }
            }

			return matCostResult;
		}

        /// <summary>
        /// Returns null when the handle is not a PlateHandle. Callers must handle a null row.
        /// </summary>
        public static MaterialCostData CreateConnectorPlateCostData(MaterialCost materialCost)
        {
            MaterialCostData matCostResult = null;

            // Retrieve the Plate info
            if (materialCost.Material.Handle is PlateHandle)
            {
                var platePart = ((PlateHandle)materialCost.Material.Handle);

                // Retrieve the MaterialCategory
                var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

                // Determine the Cost per Weight
                float calcCostPerWT = CostPerWeight(materialCost);

                matCostResult = new MaterialCostData()
                {
                    MaterialCategory = matCat.Name,
                    Id = platePart.Id,
                    Name = materialCost.Material.Name,
                    Description = ((string.IsNullOrWhiteSpace(materialCost.Material.Description) ? platePart.Type : materialCost.Material.Description)),
                    Cost = materialCost.CostingBasedUnit == CostingUnitBaseType.Area ? materialCost.Cost : SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                    Price = materialCost.CostingBasedUnit == CostingUnitBaseType.Area ? materialCost.Price : SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                    CostPer = materialCost.CostingBasedUnit.ToString(),
                    InStock = materialCost.IsStocked,
                    IsStockLength = matCat.IsStockLength,
                    IsUsedForCosting = materialCost.IsUsedForCosting,
                    Size = platePart.Size,
                    CostPerUnitWeight = calcCostPerWT,
                    IsPlate = true,
                    Width = platePart.Width,
                    Depth = platePart.Length,
                    CostType = SetCostType(materialCost.CostingBasedUnit),
                    CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
                    PlateType = platePart.Type
                };
            }
            
            return matCostResult;
        }

        /// <summary>
        /// Used for categories without a dedicated builder. Only the common fields are filled, and
        /// it never returns null.
        /// </summary>
        public static MaterialCostData CreateMiscCostData(MaterialCost materialCost)
        {
            var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

            return new MaterialCostData()
            {
                MaterialCategory = matCat.Name,
                Id = materialCost.Key.MaterialKey.EntityID,
                Name = materialCost.Material.Name,
                Description = materialCost.Material.Description,
                Cost = SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                Price = SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                CostPer = materialCost.CostingBasedUnit.ToString(),
                InStock = materialCost.IsStocked,
                IsStockLength = matCat.IsStockLength,
                IsUsedForCosting = materialCost.IsUsedForCosting,
                CostType = SetCostType(materialCost.CostingBasedUnit),
                CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
            };
        }

        /// <summary>
        /// Returns null when the handle is not a FastenerHandle.
        /// </summary>
        public static MaterialCostData CreateFastenerCostData(MaterialCost materialCost)
        {
            MaterialCostData matCostResult = null;

            // Retrieve the Fastener info
            if (materialCost.Material.Handle is FastenerHandle)
            {
                var fastener = ((FastenerHandle)materialCost.Material.Handle);

                // Retrieve the MaterialCategory
                var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

                matCostResult = new MaterialCostData()
                {
                    MaterialCategory = matCat.Name,
                    Id = materialCost.Key.MaterialKey.EntityID,
                    Name = materialCost.Material.Name,
                    Description = materialCost.Material.Description,
                    Cost = SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                    Price = SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                    CostPer = materialCost.CostingBasedUnit.ToString(),
                    InStock = materialCost.IsStocked,
                    IsStockLength = matCat.IsStockLength,
                    IsUsedForCosting = materialCost.IsUsedForCosting,
                    MaterialSubCategory = fastener.FastenerType.ToString(),
                    CostType = SetCostType(materialCost.CostingBasedUnit),
                    CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
                };
            }
            
            return matCostResult;
        }

		public static MaterialCostData CreateHangerCostData(MaterialCost materialCost)
		{
            // Direct cast, so this throws InvalidCastException for any other handle type. Callers
            // are expected to have checked IsHanger first. The ManufacturerCache lookup below also
            // requires the handle's ManufacturerId to be present in the cache.
            var handle = (HangerHandle)materialCost.Material.Handle;
            var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

            return new MaterialCostData()
            {
                MaterialCategory = matCat.Name,
                Name = materialCost.Material.Name,
                Id = handle.Id,
                Description = materialCost.Material.Description,
                Cost = SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                Price = SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                CostPer = materialCost.CostingBasedUnit.ToString(),
                InStock = materialCost.IsStocked,
                IsStockLength = matCat.IsStockLength,
                IsUsedForCosting = materialCost.IsUsedForCosting,
                Group = EnumToDisplayConverter.ToDisplayString(handle.HangerGroup),
                Manufacturer = DataModel.Instance.ManufacturerCache[handle.ManufacturerId].Name,
                CostType = SetCostType(materialCost.CostingBasedUnit),
                CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
            };
		}

        public static MaterialCostData CreateHangerAssemblyCostData(MaterialCost materialCost)
		{
            // Direct cast, as with hangers. The handle is read only for its ManufacturerId.
            var handle = ((HangerAssemblyHandle)materialCost.Material.Handle);
            var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

            return new MaterialCostData()
            {
                MaterialCategory = matCat.Name,
                Name = materialCost.Material.Name,
                Id = materialCost.Key.MaterialKey.EntityID,
                Description = materialCost.Material.Description,
                Cost = SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                Price = SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                CostPer = materialCost.CostingBasedUnit.ToString(),
                InStock = materialCost.IsStocked,
                IsStockLength = matCat.IsStockLength,
                IsUsedForCosting = materialCost.IsUsedForCosting,
				Manufacturer = DataModel.Instance.ManufacturerCache[handle.ManufacturerId].Name,
                CostType = SetCostType(materialCost.CostingBasedUnit),
                CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
            };
		}

		public static MaterialCostData CreateShearPanelCostData(MaterialCost materialCost)
		{
            // Direct cast, as with hangers. A non-shear-panel handle throws here.
            var handle = ((ShearPanelHandle)materialCost.Material.Handle);
            var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

            return new MaterialCostData()
            {
                MaterialCategory = matCat.Name,
                Name = materialCost.Material.Name,
                Id = handle.Id,
                Description = materialCost.Material.Description,
                Cost = SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                Price = SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                CostPer = materialCost.CostingBasedUnit.ToString(),
                InStock = materialCost.IsStocked,
                IsStockLength = matCat.IsStockLength,
                IsUsedForCosting = materialCost.IsUsedForCosting,
                Manufacturer = DataModel.Instance.ManufacturerCache[handle.ManufacturerId].Name,
                CostType = SetCostType(materialCost.CostingBasedUnit),
                CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
            };
		}

        public static MaterialCostData CreateSheetCostData(MaterialCost materialCost)
        {
            // Direct cast. A non-sheet handle throws InvalidCastException.
            var sheetHandle = ((SheetHandle)materialCost.Material.Handle);
            var matCat = MaterialApi.Definitions.GetMaterialCategoryModel(materialCost.Key.MaterialKey.MaterialCategoryKey);

            return new MaterialCostData()
            {
                MaterialCategory = matCat.Name,
                Name = materialCost.Material.Name,
                Id = sheetHandle.Id,
                Description = materialCost.Material.Description,
                Cost = SetCost(materialCost.Cost, materialCost.CostingBasedUnit),
                Price = SetCost(materialCost.Price, materialCost.CostingBasedUnit),
                CostPer = materialCost.CostingBasedUnit.ToString(),
                InStock = materialCost.IsStocked,
                IsStockLength = matCat.IsStockLength,
                IsUsedForCosting = materialCost.IsUsedForCosting,
                Product = sheetHandle.ProductType.ToString(),
                Width = sheetHandle.Width,
                Depth = sheetHandle.Thickness,
                Length = sheetHandle.Length,
                CostType = SetCostType(materialCost.CostingBasedUnit),
                CostTypeHint = SetCostTypeHint(materialCost.CostingBasedUnit, materialCost.Material),
            };
        }

		/// <summary>
		/// Determines the wholesale price per unit weight for a material.
		/// </summary>
		/// <param name="materialCost">The material cost for a plate.</param>
		/// <returns>Returns the wholesale price per unit weight for a material.</returns>
		public static float CostPerWeight(MaterialCost materialCost)
		{			
			NonStockLengthMaterialCost nslMatCost =  materialCost as NonStockLengthMaterialCost;
			var plateInfo = materialCost.Material.Handle as PlateHandle;
			// This is the starting value, returned unchanged for costing units other than Each and
			// Area and for non-plate handles.
			float costPerWeight = nslMatCost.ExternalCost;
			if (plateInfo != null)
			{
				switch (materialCost.CostingBasedUnit)
				{
					case CostingUnitBaseType.Piece:
						// Each: the price per plate divided by the plate weight. For example, 1.50
						// per plate at a weight of 0.75 gives 2.0 per unit weight.
						costPerWeight = nslMatCost.ExternalCost / plateInfo.Weight;
						break;
					case CostingUnitBaseType.Area:
						// Area: multiplying by the area first gives the price of one plate, then
						// dividing by weight gives the price per unit weight. For example, 0.02 ×
						// 50 = 1.00 per plate, and 1.00 / 0.5 = 2.0.
						costPerWeight = nslMatCost.ExternalCost * plateInfo.Area / plateInfo.Weight;
						break;
					default:
						break;
				}
			}
			return costPerWeight;
		}

		public static string SetCostType(CostingUnitBaseType materialCostUnit)
		{
            // Each, Weight-less units and anything unlisted stay "Currency". Weight gets its own
            // type here but receives no hint in SetCostTypeHint.
            string costType = "Currency";
			switch (materialCostUnit)
			{
				case CostingUnitBaseType.Actual_Volume:
				// Board feet are grouped with volume, so both get the same type, hint and
				// conversion.
				case CostingUnitBaseType.Nominal_Volume:
                    costType = "PricePerVolume";
					break;
				case CostingUnitBaseType.Length:
                    costType = "PricePerLength";
					break;
				case CostingUnitBaseType.Area:
                    costType = "PricePerArea";
					break;
				case CostingUnitBaseType.Weight:
                    costType = "PricePerWeight";
					break;
			}
		    return costType;
		}

		public static string SetCostTypeHint(CostingUnitBaseType materialCostUnit, IMaterialModel material)
		{
            string dispUnit = "";
			// Hints are produced only for English internal units. Otherwise the hint is always an
			// empty string.
			if ( UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial )
			{
				switch (materialCostUnit)
				{
					case CostingUnitBaseType.Actual_Volume:
					case CostingUnitBaseType.Nominal_Volume:
						// Volume and board-foot prices share the per-thousand-board-feet hint.
						dispUnit = "o=CurrencyPerKiloBoardFeet";
						break;
					case CostingUnitBaseType.Length:
						dispUnit = "o=CurrencyPerFoot";
						break;
					case CostingUnitBaseType.Area:
						// Plates are hinted per square inch while every other area-priced material
						// is hinted per square foot. The hint depends on the handle type, whereas
						// the value conversion in SetCost does not.
						if (material.Handle is PlateHandle)
						{
							dispUnit = "o=CurrencyPerSquareInch";
						}
						else
						{
							dispUnit = "o=CurrencyPerSquareFeet";
						}
						break;
				}
			}
		    return dispUnit;
		}

		public static float SetCost(float costInternal, CostingUnitBaseType materialCostUnit)
		{
            float properUnitCost = costInternal;
            // Values are converted only under English internal units. With other units,
            // costInternal is returned untouched.
            if (UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial)
			{
				switch (materialCostUnit)
				{
					case CostingUnitBaseType.Length:
						// The stored value is passed through the inch-to-foot length conversion,
						// so the report shows a per-foot figure.
						properUnitCost = UnitsAPI.Convert<LengthMeasurementUnit, float>(costInternal, LengthMeasurementUnit.Inch, LengthMeasurementUnit.Foot);
						break;
					case CostingUnitBaseType.Area:
						// The same applies for area: square inch to square foot. The plate builder
						// does not call this for area costs, so plates stay per square inch.
						properUnitCost = UnitsAPI.Convert<AreaMeasurementUnit, float>(costInternal, AreaMeasurementUnit.SquareInch, AreaMeasurementUnit.SquareFoot);
						break;
					case CostingUnitBaseType.Nominal_Volume:
					case CostingUnitBaseType.Actual_Volume:
						// Cubic inch to cubic foot, shared by volume and board feet. Each and
						// Weight fall through unconverted.
						properUnitCost = UnitsAPI.Convert<VolumeMeasurementUnit, float>(costInternal, VolumeMeasurementUnit.CubicInch, VolumeMeasurementUnit.CubicFeet);
						break;
				}
			}
            return properUnitCost;
		}
		#endregion CreateSpecific_MaterialData

		#region GetParameterData
		public static IOrganization GetOrganizationFromParameter(LormeNixOutputCommand command)
		{
		    IOrganization org = null;
			// The organization parameter is optional. When it is absent, the method returns null
			// rather than throwing.
			var orgID = command.Parameters.Contains("@Organization") ? (LormeNixOutputParameter)command.Parameters["@Organization"] : null;
			if (orgID != null)
			{
                // The parameter value must be a GUID string. Otherwise the cast or the Guid
                // constructor throws.
                var orgGuid = new Guid((string)orgID.Value);
                org = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().Get(orgGuid, null, false);
			}
			return org;
		}

		public static MaterialCostCategoryModel GetMaterialCostCategoryFromParameter(LormeNixOutputCommand command)
		{
		    MaterialCostCategoryModel costCategory = null;
			// The collection is indexed without the Contains check used for "@Organization".
			var costGroupIdParam = (LormeNixOutputParameter)command.Parameters["@CostGroup"];
			if (costGroupIdParam != null)
			{
                // The value must be a GUID string. A non-string or malformed value throws before
                // the category lookup.
                var guid = new Guid((string)costGroupIdParam.Value);
                costCategory = MaterialApi.Costs.GetMaterialCostCategory(guid);
			}
            return costCategory;
		}
		#endregion GetParameterData
	}

}
