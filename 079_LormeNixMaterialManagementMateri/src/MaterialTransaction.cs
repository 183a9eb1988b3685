using System;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using MaterialCost = LormeNix.MaterialManagement.BusinessEntities.MaterialCost;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Common;
using LormeNix.Materials.Security;
using LormeNix.Materials.Resources.Exceptions;
using LormeNix.MaterialManagement.BusinessEntities.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using UserDefinedMaterial = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;


namespace LormeNix.MaterialManagement.MaterialsAPI
{
	/// <summary>
	/// Groups material edits for one organization's costing block until UpdateChanges commits them.
	/// Every mutating call sets _altered, and only a commit clears it. Dispose releases nothing and
	/// does not roll back uncommitted edits.
	/// </summary>
	public class MaterialTransaction: IDisposable
	{
		#region Fields (3) 

		private LormeNix.Common.IOrganization _organization;
		private BlockHandle _block;
		private bool _altered;
		#endregion Fields 

		#region Properties (1) 

		static DataHandle _data
		{
			get { return LormeNix.Materials.API.MaterialApi.Instance.DataHandle; }
		}
		#endregion Properties 

		#region Constructors (2) 

		internal MaterialTransaction(LormeNix.Common.IOrganization organization)
		{
			_organization = organization;
			var blk = MaterialApi.Instance.GetCostingConfigurationBlock(_organization);
			// Assumes the organization has a costing configuration block; if the lookup returns
			// null this throws before any handle is selected.
			_block = _data.SelectBlockHandle(blk.Id);
		}

		internal MaterialTransaction(IConfigurationBlock v4Block)
		{
			_organization = v4Block.Organization;
			_block = _data.SelectBlockHandle(v4Block.Id);
		}
		#endregion Constructors 


		#region Methods (16)

        public void AddUserDefinedMaterial(UserDefinedMaterial material)
		{
			MaterialApi.Instance.AddMaterial(material);
			_altered = true;
		}

		public void AddUserDefinedMaterial(AlternateLumber material)
		{
			MaterialApi.Instance.AddMaterial(material);
			_altered = true;
		}

		public void AddUserDefinedMaterial(OddSizeLumber material)
		{
			MaterialApi.Instance.AddMaterial(material);
			_altered = true;
		}

		/// <summary>
		/// Old (Templating and Costing v2) interfaces used to track materials with a Legacy ID - implemented internally by map to new IMaterialManagementEntity GUIDs
		/// </summary>
		/// <param name="matType"></param>
		/// <param name="legacyId"></param>
		/// <param name="inInventory"></param>
		public void SetV2MaterialInInventory(MATERIAL_TYPE matType, string legacyId, bool inInventory)
        {
		    MaterialApi.Instance.SetV2MaterialInInventory(matType, legacyId, _organization, inInventory);
			_altered = true;
		}
		

		/// <summary>
		/// New (Materials) interface for working with IMaterial Types directly
		/// </summary>
		/// <param name="material"></param>
		/// <param name="inInventory"></param>
		public void SetV2MaterialInInventory(IMaterial material, bool inInventory)
		{
			MaterialApi.Instance.SetV2MaterialInInventory(material, _organization, inInventory, null);
			_altered = true;
		}

        public void SetV2MaterialInInventory(IMaterial material, bool inInventory, string color)
        {
            MaterialApi.Instance.SetV2MaterialInInventory(material, _organization, inInventory, color);
            _altered = true;
        }

		public MaterialCostCategory CreateMaterialCostCategory(string costCategoryName)
		{
			// The category is created in this transaction's block, so it belongs to the
			// organization bound at construction.
			var newMatCostCat = BusinessModel.DataModel.Instance.MaterialCostCategoryCache.CreateMaterialCostCategory(_block, costCategoryName);
			_altered = true;
			return newMatCostCat.Entity;
		}

		/// <summary>
		/// Create a new material cost in the current configuration block and apply the cost settings to it
		/// </summary>
		/// <param name="costEffectiveDate"></param>
		/// <param name="blockId"></param>
		/// <param name="material"></param>
		/// <param name="basedUnit"></param>
		/// <param name="cost"></param>
		/// <param name="price"></param>
		/// <param name="isStocked"></param>
		/// <param name="isUsedForCosting"></param>
		/// <param name="stockLength"></param>
		/// <param name="usage"></param>
		/// <param name="overLengthOption"></param>
		/// <returns></returns>
		MaterialCost CreateNewMaterialCost(CostEffectiveDate costEffectiveDate, Guid blockId, IMaterial material, CostingUnitBaseType basedUnit, float cost, float price, bool isStocked, bool isUsedForCosting, float stockLength = default(float), Usage usage = Usage.None, OverLengthOption overLengthOption = OverLengthOption.Prohibit)
		{
			// Costs may only be created in the block this transaction was opened on, so a cost
			// category from another block is rejected before anything is created.
			if (blockId != _block.Id)
			{
				throw new ApplicationException("Program Error: block material block id does not match current configuration block id");
			}
			var matCost = MaterialApi.Instance.CreateNewMaterialCost(costEffectiveDate, material);
			matCost.BasedUnitsType = basedUnit.ToCostingUnit();
			matCost.Cost = cost;
			matCost.Price = price;
			matCost.IsStocked = isStocked;
			matCost.IsUsedForCosting = isUsedForCosting;
			// Stock length, usage and over-length option apply only to stock-length costs. For
			// other cost types those arguments are silently ignored.
			var smc = matCost as StockLengthMaterialCost;
			if (smc != null)
			{
				smc.OverLengthOption = overLengthOption;
				smc.StockLength = stockLength;
				smc.LengthUsage = usage;
			}
			// Properties are set before the cost is handed back to MaterialApi, so the stored cost
			// already carries the caller's values.
			MaterialApi.Instance.UpdateMaterialCost(matCost);
			_altered = true;
			return matCost;
		}

		/// <summary>
		///  Create New Material Cost.
		/// </summary>
		/// <param name="costEffectiveDate"></param>
		/// <param name="material"></param>
		/// <param name="basedUnit"></param>
		/// <param name="cost"></param>
		/// <param name="price"></param>
		/// <param name="overLengthOption"></param>
		/// <param name="stockLength"></param>
		/// <param name="isStocked"></param>
		/// <param name="isUsedForCosting"></param>
		/// <param name="usage"></param>
		public MaterialCost CreateNewMaterialCost(CostEffectiveDate costEffectiveDate, IMaterial material, CostingUnitBaseType basedUnit, float cost, float price, bool isStocked, bool isUsedForCosting, float stockLength = default(float), Usage usage = Usage.None, OverLengthOption overLengthOption = OverLengthOption.Prohibit)
		{
			if (costEffectiveDate == null)
			{
				throw new ArgumentNullException("costEffectiveDate");
			}
			if (material == null)
			{
				throw new ArgumentNullException("material");
			}
			var matCostCat = costEffectiveDate.MaterialCostCategory;
			// A date loaded without its category object falls back to a lookup by id, which is
			// needed to read the category's block id for the check below.
			if (matCostCat == null)
			{
				matCostCat = MaterialCostCategoryManagerBC.GetShallowMaterialCostCategoryByMaterialCostCategoryId(costEffectiveDate.MaterialCostCategoryId);
			}
			// Marked altered before delegating; the overload sets it again after a successful
			// create.
			_altered = true;
			return CreateNewMaterialCost(costEffectiveDate, matCostCat.ConfigurationBlockId, material, basedUnit, cost, price, isStocked, isUsedForCosting, stockLength, usage, overLengthOption);
		}

		/// <summary>
		/// Update cost info for an existing material
		/// </summary>
		/// <param name="matCost"></param>
		/// <param name="basedUnit"></param>
		/// <param name="cost"></param>
		/// <param name="price"></param>
		/// <param name="overLengthOption"></param>
		/// <param name="stockLength"></param>
		/// <param name="isStocked"></param>
		/// <param name="isUsedForCosting"></param>
		/// <param name="usage"></param>
		/// <returns></returns>
		public MaterialCost UpdateMaterialCost(MaterialCost matCost, CostingUnitBaseType basedUnit, float cost, float price, bool isStocked, bool isUsedForCosting, float stockLength = default(float), Usage usage = Usage.None, OverLengthOption overLengthOption = OverLengthOption.Prohibit)
		{
			matCost.BasedUnitsType = basedUnit.ToCostingUnit();
			matCost.Cost = cost;
			matCost.Price = price;
			matCost.IsStocked = isStocked;
			matCost.IsUsedForCosting = isUsedForCosting;
            // Non-stock-length costs take only the base fields; the stock-length arguments are
            // ignored for them.
            StockLengthMaterialCost smc = matCost as StockLengthMaterialCost;
			if (smc != null)
			{
				smc.OverLengthOption = overLengthOption;
				smc.StockLength = stockLength;
				smc.LengthUsage = usage;
			}
			MaterialApi.Instance.UpdateMaterialCost(matCost);
			_altered = true;
			return matCost;
		}

		/// <summary>
		/// This method updates the properties on a material cost object or, if one is not already associated with the material being processed, this method will create
		/// one using the new values.
		/// </summary>
		/// <param name="costEffectiveDate"></param>
		/// <param name="originalCost"></param>
		/// <param name="updatedCost"></param>
		public void UpdateMaterialCost(CostEffectiveDate costEffectiveDate, IMaterialCost originalCost, IMaterialCost updatedCost)
		{
			//build new one if there isn't one to update
			if(originalCost == null)
			{
				CreateNewMaterialCost(costEffectiveDate, updatedCost);
				return;
			}

			//update original one if there is one
			StockLengthMaterialCost updatedStockLength = updatedCost as StockLengthMaterialCost; 
			// Stock length, length usage and over-length option are copied from a stock-length
			// update.
			if(updatedStockLength == null)
			{
				// The original must be the concrete MaterialCost entity; any other IMaterialCost
				// implementation makes this cast throw.
				UpdateMaterialCost((MaterialCost) originalCost, updatedCost.BasedUnitsType, updatedCost.Cost, updatedCost.Price, updatedCost.IsStocked, updatedCost.IsUsedForCosting);
				return;				
			}
			UpdateMaterialCost((MaterialCost)originalCost, updatedCost.BasedUnitsType, updatedCost.Cost, updatedCost.Price, updatedCost.IsStocked, updatedCost.IsUsedForCosting, updatedStockLength.StockLength, updatedStockLength.LengthUsage, updatedStockLength.OverLengthOption);
		}

		public MaterialCost CreateNewMaterialCost(CostEffectiveDate costEffectiveDate, IMaterialCost updatedCost)
		{
			StockLengthMaterialCost updatedStockLength = updatedCost as StockLengthMaterialCost;
			// Same split as the update path: non-stock-length costs get the default length, Linear
			// usage and Prohibit.
			if (updatedStockLength == null)
			{
				return CreateNewMaterialCost(costEffectiveDate, updatedCost.Material, updatedCost.BasedUnitsType, updatedCost.Cost, updatedCost.Price, updatedCost.IsStocked, updatedCost.IsUsedForCosting);
			}
			return CreateNewMaterialCost(costEffectiveDate, updatedCost.Material, updatedCost.BasedUnitsType, updatedCost.Cost, updatedCost.Price, updatedCost.IsStocked, updatedCost.IsUsedForCosting, updatedStockLength.StockLength, updatedStockLength.LengthUsage, updatedStockLength.OverLengthOption);
		}

		/// <summary>
		/// Add new cost effective dated to cost category
		/// </summary>
		/// <param name="targetCostCategory">Target cost category
		/// </param>
		/// <param name="targetDate">Target cost effective date
		/// </param>
		public CostEffectiveDate AddCostEffectiveDate(IMaterialCostCategory targetCostCategory, System.DateTime targetDate)
		{
			// The category must be the concrete MaterialCostCategory and must already exist in
			// this block's category collection, since its handle is found by id.
			MaterialCostCategory matCostCat = (MaterialCostCategory) targetCostCategory;
			CostCategoryHandle catHandle = _block.CostCategoryCollection.Find(matCostCat.Id);
			EffectiveDateHandle effDteHandle = catHandle.NewEffectiveDate(targetDate);
			// The new date starts with an empty timestamp, which suggests it has not been stored
			// yet.
			CostEffectiveDate effDate = new CostEffectiveDate(effDteHandle.Id, catHandle.Id , effDteHandle.DateTime, Timestamp.Empty);
			effDate.MaterialCostCategory = matCostCat;
			// The date is also appended to the in-memory category, so callers holding that
			// category see it before commit.
			matCostCat.CostEffectiveDates.Add(effDate);
			_altered = true;
			return effDate;
		}

		public IEnumerable<BrokenRule> UpdateChanges()
		{
			// This commits through MaterialApi without the organization id or section flags,
			// unlike the overload below.
			var brokenRules = MaterialApi.Instance.UpdateChanges();
			_altered = false;
			// The cached business model is invalidated after every commit so later reads reload
			// committed data. Broken rules are returned rather than thrown, and _altered is
			// cleared even when some rules are broken.
			BusinessModel.DataModel.Instance.Invalidate();
			return brokenRules;
		}

		///<summary>
		///Commits changes accumulated to the material tables
		///</summary>
		///<param name = "materialsUpdateFlag">controls what section of the materials gets updated</param>
		public IEnumerable<BrokenRule> UpdateChanges(UpdatedMaterialsSectionFlags materialsUpdateFlag)
		{
			// Only the sections named in materialsUpdateFlag are committed for this organization.
			var brokenRules = MaterialApi.Instance.UpdateChanges(_organization.Id, materialsUpdateFlag);
			_altered = false;
			BusinessModel.DataModel.Instance.Invalidate();
			return brokenRules;
		}

		public void Dispose()
		{
		}
        #endregion Methods 
            
	}
}
