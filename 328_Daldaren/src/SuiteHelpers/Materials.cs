using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.Configuration;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Materials.Interfaces;
using Daldaren.MembersAndConnections;
using Daldaren.Model;
using Daldaren.Shared;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MaterialType = Daldaren.Materials.MaterialType;

namespace Daldaren.SuiteHelpers
{
  /// <summary>
  /// Static bridge between the design tool's in-memory materials and the central materials
  /// database. Almost every lookup first checks ConfigurationRouter.ReadFromDB and returns null,
  /// empty or N/A when it is off, so callers must handle those results.
  /// </summary>
  public static class Materials
  {
    /// <summary>
    /// Part code handles keyed by facility, material entity and suite stock length. Entries are
    /// only added, never removed, so they live for the whole process.
    /// </summary>
    static Dictionary<String, PartCodeValueHandle> _cachedPartCodeValueHandles;

    #region Helpers

    /// <summary>
    /// Converts Units to V3 units
    /// </summary>
    /// <param name="units">The value to convert</param>
    public static Daldaren.Shared.Units.UnitSet GetV3UnitsFromV4(LormeNix.Foundation.Units.InternalUnits units)
    {
      // Any unit other than millimetres, including unknown values, is treated as imperial.
      switch (units)
      {
        case LormeNix.Foundation.Units.InternalUnits.Imperial:
          return Daldaren.Shared.Units.UnitSet.Imperial_Internal;
        case LormeNix.Foundation.Units.InternalUnits.Metric:
          return Daldaren.Shared.Units.UnitSet.Metric3_Internal;
        default:
          return Daldaren.Shared.Units.UnitSet.Imperial_Internal;
      }
    }

    /// <summary>
    /// Converts region to V3 configuration.
    /// </summary>
    /// <param name="region">The regionType to convert</param>
    public static LormeNix.Settings.Configuration GetV3RegionFromV4(LormeNix.Infrastructure.Entity.RegionType region, LormeNix.Infrastructure.ProductInfo.DatasetType dataSetType)
    {
      switch (region)
      {
        case LormeNix.Infrastructure.Entity.RegionType.UnitedKingdom:
          return LormeNix.Settings.Configuration.England;
        case LormeNix.Infrastructure.Entity.RegionType.Australia:
          return LormeNix.Settings.Configuration.Australia;
        case LormeNix.Infrastructure.Entity.RegionType.NorthAmerica:
        // Company regions share the North America mapping. Only the Canada dataset selects the
        // Canadian configuration.
        case LormeNix.Infrastructure.Entity.RegionType.Company:
          if (dataSetType == LormeNix.Infrastructure.ProductInfo.DatasetType.CASuite)
          {
            return LormeNix.Settings.Configuration.Canada;
          }
          return LormeNix.Settings.Configuration.NorthAmerica;
        default:
          return LormeNix.Settings.Configuration.NorthAmerica;
      }
    }
    /// <summary>
    /// Converts region to V3 configuration.
    /// </summary>
    /// <param name="region">The regionType to convert</param>
    public static LormeNix.Settings.Configuration GetV3RegionFromV4(LormeNix.Infrastructure.Entity.RegionType region)
    {
      // With an Undefined dataset, North America and Company regions always map to NorthAmerica,
      // never to Canada.
      return GetV3RegionFromV4(region, LormeNix.Infrastructure.ProductInfo.DatasetType.None);
    }

    public static bool IsSuiteMaterial(IInventoryMaterial structureMaterial)
    {
      // Temporary materials and anything outside database mode never count as suite materials.
      if (ConfigurationRouter.ReadFromDB && structureMaterial != null && structureMaterial.IsTemporary == false)
        return true;
      else
        return false;
    }

    public static bool IsSuiteMaterial(IMaterial structureMaterial)
    {
      return structureMaterial != null && IsSuiteMaterial(structureMaterial.InventoryMaterial);
    }

    public static bool IsSuiteConsiderList(ConsiderList structureConsiderList)
    {
      // Only permanent consider lists count, and only in database mode.
      if (ConfigurationRouter.ReadFromDB && structureConsiderList != null && structureConsiderList.IsPerm == true)
        return true;
      else
        return false;
    }

    public static bool IsPrecutInStock(this IMaterial material, float length, ConsiderList considerList, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      // The reason code is discarded. Callers that need it use the overload with the out
      // parameter.
      int dummy;
      return IsPrecutInStock(material, length, considerList, facilityAccessor, out dummy);
    }

    /// <summary>
    /// Returns a value to indicate if a pre-cut is in stock.
    /// Return False if it's not or something happened.
    /// If return false, check "reasonCode":
    ///   try to get a valid material from database: 0 (shouldn't happen)
    ///   no material in database to work with: 1
    ///   no consider list: 2
    ///   no LengthCostHandle or no CostCategory found: 3
    /// </summary>
    public static bool IsPrecutInStock(IMaterial material, float length, ConsiderList considerList, LormeNix.Utilities.IFacilityAccessor facilityAccessor, out int reasonCode)
    {
      const int ERR_0 = 0;
      const int ERR__NO_MAT = 1;
      const int ERR__NO_CLIST = 2;
      const int ERR__BAD_OUT_LST = 3;

      reasonCode = ERR_0;
      bool result = false;

      // When either the material or the consider list is not a database one, the result is false
      // with reasonCode left at 0.
      if (IsSuiteMaterial(material) == true && IsSuiteConsiderList(considerList) == true)
      {
        // Convert V3 length to V4 suite.
        float suiteLength = UnitsFactory.DefaultInstance.DistanceToSuite(length);
        // Get material handle.
        MaterialHandle suiteMatHandle = GetMaterialHandle(material);
        // Get consider list.
        ConsiderGroupHandle suiteClHandle = GetConsiderList(considerList, facilityAccessor, false);

        if (suiteMatHandle == null || suiteClHandle == null)
        {
          result = false;

          // The material handle is tested first, so when both are missing the reason reported is
          // 1.
          if (suiteMatHandle == null)
            reasonCode = ERR__NO_MAT;
          else reasonCode = ERR__NO_CLIST;
          return result;
        }

        if (suiteMatHandle == null)
        {
          result = false;
          reasonCode = ERR__BAD_OUT_LST;
          return result;
        }

        // Get LengthCostHandle and CostCategory.
        result = LormeNix.Materials.API.MaterialApi.Costs.IsPrecutInStock(suiteMatHandle, suiteLength, Daldaren.SuiteHelpers.Costing.GetMaterialCostCategory(suiteClHandle.CostCategoryID));
      }
      return result;
    }

    [Obsolete("Use GetMaterialStockLengths(MM_BI.IMaterial material, IFacilityAccessor facilityAccessor) instead.")]
    public static IEnumerable<float> GetMaterialStockLengths(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, LormeNix.Common.IOrganization org)
    {
      // A null category or ID becomes Guid.Empty, which makes the key invalid and leads to an
      // empty result below.
      MaterialKey suiteMatKey = new MaterialKey(((Guid?)material.MaterialCategoriesId).GetValueOrDefault(), ((Guid?)material.Id).GetValueOrDefault());
      if (!suiteMatKey.IsValid)
        return Enumerable.Empty<float>();

      MaterialHandle materialHandle = GetMaterialHandle(suiteMatKey);
      if (materialHandle == null)
        return Enumerable.Empty<float>();

      // Suite lengths are converted back to design units before they are returned.
      return DataMap.GetMaterialStockLengths(materialHandle, org, null, true, true).Select(suiteLength =>
        UnitsFactory.DefaultInstance.DistanceFromSuite(suiteLength));
    }

    public static IEnumerable<float> GetMaterialStockLengths(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      MaterialKey suiteMatKey = new MaterialKey(((Guid?)material.MaterialCategoriesId).GetValueOrDefault(), ((Guid?)material.Id).GetValueOrDefault());
      if (!suiteMatKey.IsValid)
        return Enumerable.Empty<float>();

      MaterialHandle materialHandle = GetMaterialHandle(suiteMatKey);
      if (materialHandle == null)
        return Enumerable.Empty<float>();

      return DataMap.GetMaterialStockLengths(materialHandle, facilityAccessor, null, true, true).Select(suiteLength =>
        UnitsFactory.DefaultInstance.DistanceFromSuite(suiteLength));
    }

    public static IEnumerable<float> GetMaterialStockLengths(IInventoryMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAccessor,
     CostCategory costCategory = null, bool forCostingOnly = true, bool inStockOnly = true)
    {
      MaterialHandle materialHandle = GetMaterialHandle(material);
      if (materialHandle != null)
      {
        // The conversion runs lazily during enumeration, so it uses the unit settings in effect at
        // that time.
        return DataMap.GetMaterialStockLengths(materialHandle, facilityAccessor, costCategory, forCostingOnly, inStockOnly)
          .Select(suiteLength => UnitsFactory.DefaultInstance.DistanceFromSuite(suiteLength));
      }
      return Enumerable.Empty<float>();
    }

    public static IEnumerable<LengthCostHandle> GetMaterialInStock(IInventoryMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAccessor,
     CostCategory costCategory = null, bool forCostingOnly = true, bool inStockOnly = true)
    {
      MaterialHandle materialHandle = GetMaterialHandle(material);
      if (materialHandle != null)
      {
        return DataMap.GetMaterialInStock(materialHandle, facilityAccessor, costCategory, forCostingOnly, inStockOnly);
      }
      return Enumerable.Empty<LengthCostHandle>();
    }

    public static bool IsStockLength(IInventoryMaterial material, float length, LormeNix.Utilities.IFacilityAccessor facilityAcc,
     CostCategory costCategory = null, bool forCostingOnly = true, bool inStockOnly = true)
    {
      bool isStockLength = false;

      // Temporary or non-database materials are never stock lengths.
      if (IsSuiteMaterial(material))
      {
        foreach (float stockLength in GetMaterialStockLengths(material, facilityAcc, costCategory, forCostingOnly, inStockOnly))
        {
          // Lengths are compared within ToleranceDistance because the stock lengths come back
          // through a unit conversion, and exact equality would miss matches.
          if (System.Math.Abs(stockLength - length) < Shared.Units.ToleranceDistance)
          {
            isStockLength = true;
            break;
          }
        }
      }

      return isStockLength;
    }

    public static IInventoryMetalConnector CreateUserDefinedHangerForBOM()
    {
      // Every identifier and name is empty. The result is a placeholder hanger for the bill of
      // materials, not a database material.
      MaterialManufacturer oManuf = new MaterialManufacturer(Guid.Empty, string.Empty, DateTime.Now, DateTime.Now, string.Empty, string.Empty);
      MaterialApplicationCategoryCollection applicationCategories = new MaterialApplicationCategoryCollection();
      ProductTags productTags = new ProductTags();
      IInventoryMetalConnector hanger = new InventoryHanger(Guid.Empty, string.Empty, 0, 0, oManuf, true, string.Empty, false, MaterialSource.LormeNixSource, true,
        applicationCategories, productTags, false, 0);
      return hanger;
    }

    public static bool TryGetMaterial(Guid materialId, out IInventoryMaterial material)
    {
      InventoryMaterial mat;
      bool res = Storage.AllMaterials.TryGetValue(materialId, out mat);
      material = mat;
      return res;
    }

    //method that will return the structural material for a given suite material
    public static IInventoryMaterial GetInventoryMaterial(this LormeNix.MaterialManagement.BusinessInterfaces.IMaterial mat)
    {
      // Look into default storage first before making a new in-memory structural material.
      InventoryMaterial e = Storage.AllMaterials[mat.Id];
      if (e == null)
      {
        MaterialHandle materialHandle = GetMaterialHandle(mat);

        if (materialHandle != null)
        {
          // Stays null when the database has no valid model for the material.
          e = Storage.NewInstance(materialHandle);
        }
      }

      return e;
    }

    public static IInventoryMaterial GetInventoryMaterial(this MaterialHandle mat)
    {
      // Look into default storage first before making a new in-memory structural material.
      InventoryMaterial e = Storage.AllMaterials[mat.Id];
      if (e == null)
      {
        e = Storage.NewInstance(mat);
      }
      return e;
    }

    public static IInventoryMaterial GetInventoryMaterial(this Guid matId)
    {
      // Look into default storage first before making a new in-memory structural material.
      InventoryMaterial e = Storage.AllMaterials[matId];
      if (e == null)
      {
        MaterialHandle materialHandle = GetMaterialHandleByID(matId);

        if (materialHandle != null)
        {
          e = Storage.NewInstance(materialHandle);
        }
      }

      return e;
    }

    //method that will return the straps shape for the given StrapShapeType
    public static string StrapShapeToString(LormeNix.Materials.Common.StrapShapeType shape)
    {
      // Every switch branch overwrites this value. Unlisted shapes give "Flat", not "FL".
      string strapShape = "FL";

      switch (shape)
      {
        case LormeNix.Materials.Common.StrapShapeType.FurringAngle:
          strapShape = "FL";
          break;
        case LormeNix.Materials.Common.StrapShapeType.LShape:
          strapShape = "L";
          break;
        case LormeNix.Materials.Common.StrapShapeType.TShape:
          strapShape = "T";
          break;
        default:
          strapShape = "Flat";
          break;
      }
      return strapShape;
    }

    public static string GetV4AlternateID(IInventoryMaterial mat)
    {
      string suiteAltID = string.Empty;
      if (ConfigurationRouter.ReadFromDB)
      {
        // Outside database mode the result is always an empty string.
        suiteAltID = LormeNix.Materials.API.MaterialApi.Definitions.GetAlternateID(GetMaterialHandle(mat), false);
      }
      return suiteAltID;
    }
    #endregion Helpers

    #region GetMaterial methods

    /// <summary>
    /// Returns the suite material corresponding to the structure material.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessInterfaces.IMaterial GetMaterial(IInventoryMaterial structureMaterial)
    {
      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMat = GetMaterialModel(structureMaterial);
      // An invalid model counts as missing, so callers only ever get valid entities or null.
      if (suiteMat == null || suiteMat.IsValid == false)
        return null;

      return suiteMat.Entity;
    }

    /// <summary>
    /// Returns the suite material corresponding to the structure material.
    /// Also returns a FallbackMaterial if it is a member overload assigned with a temporary material.
    /// </summary>
    /// <param name="inventoryMaterial">The structure member overload material.</param>
    public static LormeNix.MaterialManagement.BusinessInterfaces.IMaterial GetOrCreateMaterial(IInventoryMaterial inventoryMaterial)
    {
      // Check if a suite material exists for this member overload.
      LormeNix.MaterialManagement.BusinessInterfaces.IMaterial suiteMat = GetMaterial(inventoryMaterial);
      if (suiteMat != null)
      {
        return suiteMat;
      }
      else
      {
        // Create a fallback material for a member overload assigned with a temporary material.
        try
        {
          // Reached only when no suite material exists. The fallback wraps the design tool's own
          // material.
          return new FallbackLumber(inventoryMaterial);
        }
        catch (Exception ex)
        {
          // Failures are logged and turned into null so the caller's flow continues.
          LormeNix.Foundation.Core.Logging.SuiteLogger.Instance.WriteWarning(string.Format("Failed to create fallback material for: {0} (ID: {1}). Error: {2}", inventoryMaterial.Name, inventoryMaterial.ID, ex.Message));
          return null;
        }
      }
    }

    /// <summary>
    /// Returns the suite material corresponding to the structure material.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessInterfaces.IMaterial GetMaterialByID(Guid idMaterial)
    {
      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMat = GetMaterialModel(idMaterial);
      if (suiteMat == null || suiteMat.IsValid == false)
        return null;

      return suiteMat.Entity;
    }

    /// <summary>
    /// Returns the MaterialHandle corresponding to the structure material.
    /// </summary>
    public static LormeNix.Materials.ModelAccess.MaterialHandle GetMaterialHandle(IMaterial structureMaterial)
    {
      // Assumes a non-null material and InventoryMaterial.
      return structureMaterial.InventoryMaterial.SuiteMaterial;
    }

    /// <summary>
    /// Returns the MaterialHandle corresponding to the structure material.
    /// </summary>
    public static LormeNix.Materials.ModelAccess.MaterialHandle GetMaterialHandle(IInventoryMaterial structureMaterial)
    {
      return structureMaterial.SuiteMaterial;
    }

    /// <summary>
    /// Returns the material handle corresponding to the suite material.
    /// </summary>
    public static MaterialHandle GetMaterialHandle(this LormeNix.MaterialManagement.BusinessInterfaces.IMaterial suiteMat)
    {
      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMatModel = GetMaterialModel(suiteMat);
      if (suiteMatModel != null && suiteMatModel.IsValid)
        return suiteMatModel.MaterialHandle;

      return null;
    }

    /// <summary>
    /// Returns the material handle corresponding to the material key.
    /// </summary>
    public static MaterialHandle GetMaterialHandle(MaterialKey suiteMatKey)
    {
      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMatModel = GetMaterialModel(suiteMatKey);
      if (suiteMatModel != null && suiteMatModel.IsValid)
        return suiteMatModel.MaterialHandle;

      return null;
    }

    public static MaterialHandle GetMaterialHandleByID(this Guid suiteMatID)
    {
      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMatModel = GetMaterialModel(suiteMatID);
      if (suiteMatModel != null && suiteMatModel.IsValid)
        return suiteMatModel.MaterialHandle;

      return null;
    }

    /// <summary>
    /// Returns the suite material model corresponding to the structure material.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessModel.MaterialModel GetMaterialModel(IMaterial structureMaterial)
    {
      return GetMaterialModel(structureMaterial.InventoryMaterial);
    }

    /// <summary>
    /// Returns the suite material model corresponding to the structure material.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessModel.MaterialModel GetMaterialModel(IInventoryMaterial structureMaterial)
    {
      // If not in V4 mode, we don't have any corresponding V4 materials.
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      // A material with no category cannot form a usable key, so it yields null.
      if (structureMaterial == null || structureMaterial.MaterialCategoryObj == null)
        return null;

      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMatModel = null;
      if (IsSuiteMaterial(structureMaterial))
      {
        suiteMatModel = GetMaterialModel(structureMaterial.MaterialKey);
      }
      else
      {
        // This code will maybe disappear when all materials are saved in database
        suiteMatModel = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache[structureMaterial.MaterialKey];
      }
      return suiteMatModel;
    }

    /// <summary>
    /// Returns the suite material model corresponding to the structure material.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessModel.MaterialModel GetMaterialModel(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial suiteMat)
    {
      // If not in V4 mode, we don't have any corresponding V4 materials.
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      // Null IDs become Guid.Empty in the key, so the cache lookup misses instead of throwing
      // here.
      return LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache[new MaterialKey(((Guid?)suiteMat.MaterialCategoriesId).GetValueOrDefault(), ((Guid?)suiteMat.Id).GetValueOrDefault())];
    }

    /// <summary>
    /// Returns the suite material model corresponding to the structure material.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessModel.MaterialModel GetMaterialModel(MaterialKey suiteMatKey)
    {
      // If not in V4 mode, we don't have any corresponding V4 materials.
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteModel = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache[suiteMatKey];

      if (suiteModel == null)
      {
        // On a cache miss the entity ID is tried as an alternate ID, so materials stored under a
        // different primary key can still be found.
        MaterialHandle handle = MaterialApi.Definitions.FindMaterialUsingAlternateID(suiteMatKey.EntityID.ToString());
        suiteModel = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache.Find(handle);
      }

      return suiteModel;
    }

    internal static LormeNix.MaterialManagement.BusinessModel.MaterialModel GetMaterialModel(Guid suiteMatID)
    {
      // If not in V4 mode, we don't have any corresponding V4 materials.
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteModel = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache[suiteMatID];

      if (suiteModel == null)
      {
        // Same alternate-ID fallback as the MaterialKey overload, keyed by the bare ID.
        MaterialHandle handle = MaterialApi.Definitions.FindMaterialUsingAlternateID(suiteMatID.ToString());
        suiteModel = LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.MaterialCache.Find(handle);
      }

      return suiteModel;
    }

    /// <summary>
    /// Returns the suite consider list with the given ID.
    /// </summary>
    public static LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList GetIConsiderList(Guid suiteCLID, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      // If not in V4 mode, we don't have any corresponding V4 materials.
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      LormeNix.Materials.ModelAccess.BlockHandle configurationSet = LormeNix.Materials.API.MaterialApi.Instance.GetCostingConfigurationBlock(facilityAccessor.Organization);
      // A consider list key pairs the organization's costing block with the list ID. The same list
      // ID in another organization is a different key.
      ConsiderGroupKey suiteCLKey = new ConsiderGroupKey(configurationSet.Id, suiteCLID);
      return LormeNix.MaterialManagement.BusinessModel.DataModel.Instance.ConsiderListCache[suiteCLKey].Entity;
    }

    /// <summary>
    /// Returns the suite consider list with the given ID.
    /// </summary>
    public static ConsiderGroupHandle GetConsiderList(this Guid suiteCLID, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      // If not in V4 mode, we don't have any corresponding V4 materials.
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      // Returns null when no list in the organization has the ID.
      return MaterialApi.MaterialLists.GetConsiderLists(facilityAccessor.Organization).Where(item => item.Id == suiteCLID).FirstOrDefault();
    }
    #endregion

    public static IEnumerable<BitFieldEnumMember> GetUserDefinedApplicationCategories()
    {
      // Leaf categories only, and user-defined ones only.
      return GetApplicationCategories(false, true).Where(ac => ac.IsUserDefined)
        .Select<ApplicationCategoryHandle, BitFieldEnumMember>(ac => new BitFieldEnumMember(ac.Name, ac.Id));
    }

    private static IEnumerable<ApplicationCategoryHandle> GetApplicationCategories(
      bool includeParents = true, bool onlyUserDefined = false, MaterialApplicationCategory[] excludeTypes = null)
    {
      // As an iterator, this check runs at first enumeration, not when the method is called.
      if (ConfigurationRouter.ReadFromDB == false)
        yield break;

      List<ApplicationCategoryHandle> excludedAppCats = new List<ApplicationCategoryHandle>();
      if (excludeTypes != null)
      {
        foreach (MaterialApplicationCategory excludeType in excludeTypes)
        {
          Guid idCat;
          // Exclusions that have no suite equivalent are ignored.
          if (excludeType.MapToSuiteAppCat(out idCat))
          {
            ApplicationCategoryHandle suiteAppCatExc = MaterialApi.Instance.DataHandle.ApplicationCategoryCollection.Find(idCat);
            if (suiteAppCatExc != null)
              excludedAppCats.Add(suiteAppCatExc);
          }
        }
      }

      foreach(ApplicationCategoryHandle suiteAppCat in MaterialApi.MaterialLists.GetApplicationCategories())
      {
        if (onlyUserDefined == false || suiteAppCat.IsUserDefined == true)
        {
          // With includeParents false, only categories without sub-categories are returned.
          if (includeParents == true || MaterialApi.MaterialLists.GetSubApplicationCategories(suiteAppCat).Any() == false)
          {
            bool found = false;
            foreach(ApplicationCategoryHandle suiteAppCatTmp in excludedAppCats)
            {
              if (suiteAppCat.Id == suiteAppCatTmp.Id)
              {
                found = true;
                break;
              }
            }

            if (!found)
              yield return suiteAppCat;
          }
        }
      }
    }

    public static IEnumerable<string> GetApplicationCategoryNames(
      bool includeParents = true, bool onlyUserDefined = false, MaterialApplicationCategory[] excludeTypes = null)
    {
      // Distinct because different categories can share a name.
      return GetApplicationCategories(includeParents, onlyUserDefined, excludeTypes).Select(ac => ac.Name).Distinct();
    }

    public static IEnumerable<IMaterialCategory> GetAllMaterialCategories(bool includeUserDefined)
    {
      if (ConfigurationRouter.ReadFromDB == true)
      {
        var v3MatCats = MaterialApi.Definitions.GetMaterialCategories().Select(suiteMatCat => MaterialCategories.Instance.Find(suiteMatCat));

        // Filtering happens on the design-tool categories, after each suite category is mapped.
        if (!includeUserDefined)
          v3MatCats = v3MatCats.Where(matCat => matCat.IsUserDefined == false);

        return v3MatCats;
      }
      return Enumerable.Empty<IMaterialCategory>();
    }

    internal static LormeNix.Materials.ModelAccess.MaterialCategoryHandle GetMaterialCategory(Guid matCatId)
    {
      if (ConfigurationRouter.ReadFromDB)
      {
        return MaterialApi.Definitions.GetMaterialCategory(matCatId);
      }

      return null;
    }

    internal static MaterialCategoryHandle GetMaterialCategory(MaterialType matType)
    {
      if (ConfigurationRouter.ReadFromDB)
      {
        var suiteMatClassType = GetMaterialClassType(matType);
        // Takes the first category of that class when several exist.
        return MaterialApi.Definitions.GetMaterialCategory(suiteMatClassType).FirstOrDefault();
      }

      return null;
    }

    static LormeNix.Materials.Common.MaterialType GetMaterialClassType(MaterialType matType)
    {
      switch (matType)
      {
        case MaterialType.DimensionLumber:
          return LormeNix.Materials.Common.MaterialType.DimensionalLumber;
        case MaterialType.RectangularEWP:
          return LormeNix.Materials.Common.MaterialType.RectangularEWP;
        case MaterialType.JoistEWP:
          return LormeNix.Materials.Common.MaterialType.IShapeEWP;
        case MaterialType.Hanger:
          return LormeNix.Materials.Common.MaterialType.Hanger;
        case MaterialType.HybridLumber:
          return LormeNix.Materials.Common.MaterialType.HybridLumber;
        case MaterialType.MetalPlate:
          return LormeNix.Materials.Common.MaterialType.Plate;
        case MaterialType.MetalWeb:
          return LormeNix.Materials.Common.MaterialType.MetalWeb;
        case MaterialType.OddSizeMaterial:
          return LormeNix.Materials.Common.MaterialType.OddSizeLumber;
        case MaterialType.ShearPanel:
          return LormeNix.Materials.Common.MaterialType.ShearPanel;
        case MaterialType.SheetMaterial:
          // Sheet and gypsum sheet materials both map to the same suite type, so the mapping
          // cannot be reversed for these two.
          return LormeNix.Materials.Common.MaterialType.SheetMaterial;
        case MaterialType.GypsumSheetMaterial:
          return LormeNix.Materials.Common.MaterialType.SheetMaterial;
        case MaterialType.SteelBracing:
          return LormeNix.Materials.Common.MaterialType.RolledStripBracing;
        case MaterialType.UserDefinedMaterial:
          return LormeNix.Materials.Common.MaterialType.UserDefinedMaterial;
        case MaterialType.IShapeUDM:
          return LormeNix.Materials.Common.MaterialType.IShapeUDM;
        case MaterialType.CShapeUDM:
          return LormeNix.Materials.Common.MaterialType.CShapeUDM;
        case MaterialType.FlatUDM:
          return LormeNix.Materials.Common.MaterialType.SheetUDM;
        case MaterialType.FastenerUDM:
          return LormeNix.Materials.Common.MaterialType.FastenerUDM;
        case MaterialType.RectangleUDM:
          return LormeNix.Materials.Common.MaterialType.RectangularUDM;
        case MaterialType.Fastener:
          return LormeNix.Materials.Common.MaterialType.Fastener;
        case MaterialType.AngleAndStrap:
          return LormeNix.Materials.Common.MaterialType.AngleAndStrap;
        case MaterialType.ColumnCapAndBase:
          return LormeNix.Materials.Common.MaterialType.ColumnCapAndBase;
        case MaterialType.ConcreteAndMasonry:
          return LormeNix.Materials.Common.MaterialType.ConcreteAndMasonry;
        case MaterialType.Holdown:
          return LormeNix.Materials.Common.MaterialType.Holdown;
        case MaterialType.Tiedown:
          return LormeNix.Materials.Common.MaterialType.TrussAndRafterTiedown;
        case MaterialType.JoistBox:
          return LormeNix.Materials.Common.MaterialType.JoistBox;
        case MaterialType.EndCap:
          return LormeNix.Materials.Common.MaterialType.EndCap;
        case MaterialType.Eliminator:
          return LormeNix.Materials.Common.MaterialType.Eliminator;
        case MaterialType.GeneralHardware:
          return LormeNix.Materials.Common.MaterialType.GeneralHardware;

        default:
          // Any material type not listed throws, so new types must be added here.
          throw new NotImplementedException("Material Type " + matType.ToString() + " not handled");
      }
    }

    public static IEnumerable<MaterialHandle> GetMaterialsInCategory(LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE matType)
    {
      return LormeNix.Materials.API.V2API.FindMaterialCategory(matType).SelectMany(cat => MaterialApi.Definitions.GetMaterials(cat));
    }

    public static MaterialHandle GetMaterialInCategory(LormeNix.MaterialManagement.BusinessEntities.MATERIAL_TYPE matType, string matName)
    {
      // Only system materials match, and the name comparison ignores case. The first match wins.
      return GetMaterialsInCategory(matType).Where(m => m is LormeNix.Materials.ModelAccess.SystemMaterialHandle && string.Equals(m.Name, matName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
    }

    /// <summary>
    /// Returns the suite consider list corresponding to the structure consider list, creating it if it doesn't exist.
    /// </summary>
    public static ConsiderGroupHandle GetConsiderList(ConsiderList internalCL, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      return GetConsiderList(internalCL, facilityAccessor, true);
    }

    public static ConsiderGroupHandle GetConsiderList(ConsiderList internalCL, LormeNix.Utilities.IFacilityAccessor facilityAccessor, bool createIfMissing)
    {
      ConsiderGroupHandle suiteCL = null;
      Guid appCatId;

      // A null list or an application category with no suite mapping returns null without creating
      // anything.
      if (internalCL != null && internalCL.ApplicationCategory.MapToSuiteAppCat(out appCatId))
      {
        suiteCL = LoadConsiderList(internalCL.ID, appCatId, facilityAccessor);
        // we don't want to create it in read-only mode.
        if (suiteCL == null && createIfMissing == true)
        {
          suiteCL = CreateMissingConsiderList(facilityAccessor.Organization, internalCL);
        }
      }
      return suiteCL;
    }

    static ConsiderGroupHandle LoadConsiderList(Guid suiteCL_ID, Guid idSuiteAppCat, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      return LormeNix.Materials.API.MaterialApi.MaterialLists.GetConsiderList(suiteCL_ID, idSuiteAppCat, facilityAccessor.Organization, true);
    }

    // Original consider lists didn't have a entity to store them. This function will create one in these cases.
    static ConsiderGroupHandle CreateMissingConsiderList(LormeNix.Common.IOrganization org, ConsiderList internalCL)
    {
      Guid idAppCat;
      // The result is ignored because callers reach this only after the same mapping succeeded.
      internalCL.ApplicationCategory.MapToSuiteAppCat(out idAppCat);

      // The new list keeps the design-tool list's ID and holds all of its materials.
      return LormeNix.Materials.API.MaterialApi.Instance.CreateAnonymousConsiderList(org, internalCL.ID, internalCL.Name, idAppCat,
        internalCL.AllMaterials.Select<InventoryMaterial, MaterialKey>(m => m.MaterialKey));
    }

    /// <summary>
    /// This looks up and returns the value of the Color property for a material.
    /// </summary>
    public static Color LookupMaterialColor(IInventoryMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      var suiteModel = GetMaterialModel(material);
      return LookupMaterialColor(suiteModel, facilityAccessor);
    }

    /// <summary>
    /// This looks up and returns the value of the Color property for a material.
    /// </summary>
    public static Color LookupMaterialColor(LormeNix.MaterialManagement.BusinessModel.MaterialModel suiteMaterial, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
    {
      // Invalid or missing models give Color.Empty, the same as a missing colour string.
      if (suiteMaterial == null || suiteMaterial.IsValid == false)
        return Color.Empty;

      return GetColorFromColorString(MaterialApi.Definitions.GetMaterialColor(suiteMaterial.MaterialHandle, facilityAccessor.Organization));
    }

    static Color GetColorFromColorString(string colorString)
    {
      if (string.IsNullOrEmpty(colorString))
        return Color.Empty;

      // Only strings starting with '#' are parsed.
      if (colorString[0] != '#')
        return Color.Empty;

      Color newColor = Color.Empty;
      try
      {
        int argb;
        string substring = colorString.Substring(1);
        // Substring starting with "00" means a zero alpha byte, and "  " means padding. Both map
        // to Color.Empty rather than to a transparent colour.
        if (substring.Length < 2 || substring.StartsWith("00") || substring.StartsWith("  "))
        {
          newColor = Color.Empty;
        }
        else
        {
          // Parsed as one hex integer. "#FF336699" gives 0xFF336699, which is negative as an int
          // but valid for FromArgb. A six-digit "#336699" has no alpha byte, so alpha ends up 0.
          argb = int.Parse(substring, System.Globalization.NumberStyles.HexNumber);
          newColor = Color.FromArgb(argb);
        }
      }
      catch
      {
        newColor = Color.Empty;
      }

      return newColor;
    }

    /// <summary>
    /// This returns the Part Code of the material.
    /// </summary>
    public static string GetPartCode(this IInventoryMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAccessor, float stockLength = 0.0f)
    {
      if (IsSuiteMaterial(material) == false)
        return Strings.Text(Strings.ID.GenericText_NA);

      return GetPartCode(material.MaterialKey, facilityAccessor, stockLength);
    }

    static PartCodeValueHandle GetPartCodeValueHandle(MaterialKey materialKey, Guid? facilityID, float suiteStockLength)
    {
      // Cache part code handles since GetPartCodeForMaterial() is state independent.
      if (_cachedPartCodeValueHandles == null)
        _cachedPartCodeValueHandles = new Dictionary<string, LormeNix.Materials.ModelAccess.PartCodeValueHandle>();

      // The key is plain string concatenation. A null facility ID adds nothing, and the float is
      // formatted with the current culture. For example, a root facility G, entity E and length 0
      // give "G" + "E" + "0". The same length formatted differently gives a different key.
      string cacheKey = facilityID.ToString() + materialKey.EntityID.ToString() + suiteStockLength.ToString();
      PartCodeValueHandle partCodeHandle = null;
      if (_cachedPartCodeValueHandles.TryGetValue(cacheKey, out partCodeHandle) == false)
      {
        // Only called on a cache miss. Whatever this returns is stored, so the next call with the
        // same key skips the database.
        partCodeHandle = MaterialApi.PartCode.GetPartCodeForMaterial(facilityID, materialKey.MaterialCategoryKey,
          materialKey.EntityID, suiteStockLength, StockLengthUsageTypes.JustPiece, StockLengthUsageTypes.CompoundedAndMin);
        _cachedPartCodeValueHandles.Add(cacheKey, partCodeHandle);
      }

      return partCodeHandle;
    }

    /// <summary>
    /// This returns the Part Code of the material.
    /// </summary>
    public static string GetPartCode(MaterialKey materialKey, LormeNix.Utilities.IFacilityAccessor facilityAccessor, float stockLength = 0.0f)
    {
      string partCode = Strings.Text(Strings.ID.GenericText_NA);
      if (ConfigurationRouter.ReadFromDB)
      {
        var suiteStockLength = UnitsFactory.DefaultInstance.DistanceToSuite(stockLength);
        // Without an accessor, the root organization's facility is used.
        Guid? facilityID = facilityAccessor?.FacilityID ?? Facilities.RootOrganization.Id;
        var partCodeHandle = GetPartCodeValueHandle(materialKey, facilityID, suiteStockLength);
        // An empty code text leaves the N/A text in place.
        if (!string.IsNullOrEmpty(partCodeHandle.Text))
          partCode = partCodeHandle.Text;
      }

      return partCode;
    }

    /// <summary>
    /// This returns the Inventory Unit of the material.
    /// </summary>
    public static string GetInventoryUnit(IInventoryMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAccessor = null, float stockLength = 0.0f)
    {
      if (IsSuiteMaterial(material) == false)
        return string.Empty;

      return GetInventoryUnit(material.MaterialKey, facilityAccessor, stockLength);
    }

    static string GetInventoryUnit(MaterialKey materialKey, LormeNix.Utilities.IFacilityAccessor facilityAccessor = null, float stockLength = 0.0f)
    {
      string inventoryUnit = string.Empty;
      if (ConfigurationRouter.ReadFromDB)
      {
        var suiteStockLength = UnitsFactory.DefaultInstance.DistanceToSuite(stockLength);
        Guid? facilityID = facilityAccessor?.FacilityID ?? Facilities.RootOrganization.Id;
        var partCodeHandle = GetPartCodeValueHandle(materialKey, facilityID, suiteStockLength);
        if (partCodeHandle != null)
        {
          // The handle stores a unit ID, which is resolved to its display text here.
          var value = MaterialApi.PartCode.GetValueOfFormulaUnit(partCodeHandle.InventoryUnitId);
          if (!string.IsNullOrEmpty(value))
            inventoryUnit = value;
        }
      }

      return inventoryUnit;
    }

    public static List<string> GetAllInventoryUnits()
    {
      var units = new List<string>();
      if (ConfigurationRouter.ReadFromDB)
      {
        var options = MaterialApi.PartCode.GetFormulaUnits();
        foreach (var option in options)
        {
          // Empty unit values are skipped.
          if (!string.IsNullOrEmpty(option.Value))
            units.Add(option.Value);
        }
      }
      return units;
    }

    /// <summary>
    /// Returns all of the material that a customer has in their inventory.
    /// </summary>
    public static IEnumerable<IInventoryMaterial> GetAllMaterialsInInventory(LormeNix.Utilities.IFacilityAccessor facilityAcc)
    {
      if (ConfigurationRouter.ReadFromDB == false)
        return Storage.AllMaterials;

      return DataMap.GetFacility(facilityAcc.FacilityID).MaterialsInInventory;
    }

    public static IEnumerable<AccumulationScheme> GetAllAccumulationSchemes(LormeNix.Utilities.IFacilityAccessor facc)
    {
      // Lazy iterator. The mode is checked when enumeration starts.
      if (ConfigurationRouter.ReadFromDB == false)
        yield break;

      foreach (AccumulationSchemeHandle suiteAccScheme in AccumulationAPI.Instance.GetAccumulationSchemes(facc.Organization))
      {
        yield return new AccumulationScheme(suiteAccScheme, facc);
      }
    }

    public static AccumulationScheme GetAccumulationScheme(Guid id, LormeNix.Utilities.IFacilityAccessor facc)
    {
      if (ConfigurationRouter.ReadFromDB == false)
        return null;

      AccumulationSchemeHandle suiteScheme = AccumulationAPI.Instance.GetAccumulationScheme(id);
      if (suiteScheme != null)
        return new AccumulationScheme(suiteScheme, facc);

      return null;
    }

    /// <summary>
    /// Returns a collection of MaterialProducts for all materials in a customers inventory.
    /// The returned list does not include products for materials that have no lengths in the
    /// inventory. Also creates display properties for the products, so may be slow.
    /// </summary>
    public static IList<Daldaren.Materials.DisplayMaterialProduct> GetAllProductsInInventory(LormeNix.Utilities.IFacilityAccessor facilityAcc, CostCategory costCategory = null)
    {
      // The lock is held across check, rebuild and return, so concurrent callers wait rather than
      // see a half-filled list. Monitor locks are re-entrant, so the nested locks in the cache
      // calls do not deadlock.
      lock (AdditionalProductsDataCache.LockObj)
      {
        if (AdditionalProductsDataCache.ReloadProductData(facilityAcc, costCategory))
        {
          foreach (IInventoryMaterial iMat in GetAllMaterialsInInventory(facilityAcc))
          {
            // Create a product for each stock length
            if (iMat.MaterialCategoryObj.HasStockLengths)
            {
              // Passing false, false lists every stock length, not just costed or in-stock ones,
              // so the product list covers the whole inventory.
              var stockLenghts = GetMaterialStockLengths(iMat, facilityAcc, costCategory, false, false);
              if (stockLenghts.Any())
              {
                foreach (float stockLength in stockLenghts)
                {
                  var product = new Daldaren.Materials.StockLengthMaterialProduct(iMat, stockLength);
                  AdditionalProductsDataCache.AddProduct(new DisplayMaterialProduct(product, facilityAcc, costCategory));
                }
              }
              else
              {
                var product = new Daldaren.Materials.StockLengthMaterialProduct(iMat);
                AdditionalProductsDataCache.AddProduct(new DisplayMaterialProduct(product, facilityAcc, costCategory));
              }
            }
            else // Create one product without a length for other material types
            {
              var product = new Daldaren.Materials.MaterialProduct(iMat);
              AdditionalProductsDataCache.AddProduct(new DisplayMaterialProduct(product, facilityAcc, costCategory));
            }
          }
        }
        return AdditionalProductsDataCache.AllProducts;
      }
    }

    /// <summary>
    /// Forces the function GetAllProductsInInventory to recalculate it's results.
    /// </summary>
    public static void ForceReloadAllProductsInInventory()
    {
      AdditionalProductsDataCache.ClearProducts();
    }

    /// <summary>
    /// Creates a DisplayMaterialProduct for the material and stock length.
    /// Returns null if the material has more than one length, but the given
    /// length is not one of the material's stock lengths.
    /// </summary>
    public static Daldaren.Materials.DisplayMaterialProduct GetDisplayMaterialProduct(IInventoryMaterial material, float stockLength, LormeNix.Utilities.IFacilityAccessor facilityAcc, CostCategory costCategory = null)
    {
      Daldaren.Materials.DisplayMaterialProduct productDisplay = null;
      MaterialProductBase prod = null;
      if (material.MaterialCategoryObj.HasStockLengths)
      {
        // A length of 0 or less asks for the length-less product of a stock-length material.
        if (stockLength > 0)
        {
          // Contains uses exact float equality, unlike the tolerance used by IsStockLength. A
          // length that differs by rounding gives no product.
          prod = GetMaterialStockLengths(material, facilityAcc, costCategory, false, false).Contains(stockLength) ? new Daldaren.Materials.StockLengthMaterialProduct(material, stockLength) : null;
        }
        else
        {
          prod = new Daldaren.Materials.StockLengthMaterialProduct(material);
        }
      }
      else if (stockLength == 0)
      {
        prod = new Daldaren.Materials.MaterialProduct(material);
      }

      if (prod != null)
        productDisplay = new Daldaren.Materials.DisplayMaterialProduct(prod, facilityAcc, costCategory);

      return productDisplay;
    }

    /// <summary>
    /// Creates a DisplayMaterialProduct for the material.
    /// </summary>
    public static Daldaren.Materials.DisplayMaterialProduct GetDisplayMaterialProductForNonModeledLooseMaterial(Daldaren.Materials.Interfaces.INonModeledLooseMaterial material, LormeNix.Utilities.IFacilityAccessor facilityAcc, CostCategory costCategory = null)
    {
      return new Daldaren.Materials.DisplayMaterialProduct(
        new Daldaren.Materials.MaterialProduct((IInventoryMaterial)material),
        facilityAcc, costCategory);
    }

    #region Symbols

    /// <summary>
    /// This looks up and returns the value of the Symbol property for a material.
    /// We should never have more than one symbol per material here, per the Webiste
    /// product definition.
    /// </summary>
    public static LormeNix.Foundation.Utilities.SymbolsLibrary.Symbol LookupMaterialSymbol(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material,
      LormeNix.Utilities.IFacilityAccessor accessor,
      bool primarySymbol,
      out Color lineColor,
      out Color fillColor,
      out float angle,
      out float scale,
      out int lineWeight)
    {
      LormeNix.Foundation.Utilities.SymbolsLibrary.Symbol symbolOption = null;
      // These defaults are returned whenever no symbol is found.
      lineColor = fillColor = Color.Black;
      angle = 0;
      scale = 1.0f;
      lineWeight = 1;

      MaterialHandle handle = GetMaterialHandle(material);
      if (handle != null)
      {
        MaterialSymbolHandle symbol = MaterialApi.Definitions.GetMaterialSymbol(handle, accessor.Organization, primarySymbol);
        // A symbol record with an empty SymbolId is treated as having no symbol.
        if (symbol != null && symbol.SymbolId != Guid.Empty)
        {
          SymbolHandle symbolHandle = MaterialApi.Definitions.GetSymbol(symbol.SymbolId);
          symbolOption = new LormeNix.Foundation.Utilities.SymbolsLibrary.Symbol(symbolHandle.Id, symbolHandle.IsUserDefined, symbolHandle.SortOrder, symbolHandle.Composite);

          // Colour strings that are missing or cannot be parsed become Color.Empty, not black.
          lineColor = GetColorFromColorString(symbol.StrokeColor);
          fillColor = GetColorFromColorString(symbol.FillColor);
          angle = symbol.Angle;
          scale = symbol.Scale;
          lineWeight = symbol.LineWeight;
        }
      }

      return symbolOption;
    }

    /// <summary>
    /// Returns whether the material has a primary or secondary symbol.
    /// </summary>
    public static bool HasMaterialSymbol(LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material,
      LormeNix.Utilities.IFacilityAccessor accessor,
      out bool primarySymbol,
      out bool secondarySymbol)
    {
      primarySymbol = secondarySymbol = false;
      // A null material or accessor reports no symbols instead of failing.
      if (material != null && accessor != null)
      {
        Color lineColor, fillColor;
        float angle, scale;
        int lineWeight;
        // Two lookups, one primary and one secondary. Only the presence of each symbol is kept.
        var symbol = LookupMaterialSymbol(material, accessor, true, out lineColor, out fillColor, out angle, out scale, out lineWeight);
        if (symbol != null)
          primarySymbol = true;

        symbol = LookupMaterialSymbol(material, accessor, false, out lineColor, out fillColor, out angle, out scale, out lineWeight);
        if (symbol != null)
          secondarySymbol = true;
      }

      return primarySymbol || secondarySymbol;
    }

    #endregion


    /// <summary>
    /// Return the name of a LormeNix product given the name of a E&T Product
    /// </summary>
    public static string LormeNixEquivalentMaterialName(IInventoryMaterial structureMaterial, LormeNix.Settings.Configuration region, out bool? isLormeNixToCompetitive)
    {
      string lormeNixMaterialName = null;
      isLormeNixToCompetitive = null;

      if (ConfigurationRouter.ReadFromDB)
      {
        // Skip only if no region is provided
        LormeNix.Materials.Common.RegionalLormeNixMapType?  regionalMap = null;

        // Regional map type for NA and UK emvironments is automatically added to the list when the logon component is activated (for connected datasets);
        if (region == LormeNix.Settings.Configuration.NorthAmerica)
        {
          regionalMap = LormeNix.Materials.Common.RegionalLormeNixMapType.US;
        }
        else if (region == LormeNix.Settings.Configuration.Canada)
        {
          regionalMap = LormeNix.Materials.Common.RegionalLormeNixMapType.CA;
        }

        // Any region other than the two handled above leaves the name null.
        if (regionalMap != null)
        {
          // Only the first mapping for the region is used.
          LormeNix.Materials.Model.IConnectorMapping mapping = MaterialApi.Definitions.GetConnectorMappings(structureMaterial.MaterialKey, regionalMap.Value).FirstOrDefault();

          // If no regional mapping is found -> return null
          if (mapping != null)
          {
            // Set whenever a mapping exists, even if the referenced material is then not found and
            // the name stays null.
            isLormeNixToCompetitive = mapping.IsLormeNixToCompetitive;

            // If the mapping is marked IsLormeNix To Competitive = false, we need to get the name of the competitive connector from the mapping object itself.
            // we then need to find the LormeNix connector product for this mapping.
            if (mapping.IsLormeNixToCompetitive == false)
            {
              var refKey = mapping.ReferencedMaterialKey;
              // Null when the referenced material no longer exists.
              lormeNixMaterialName = MaterialApi.Definitions.FindMaterial(refKey.MaterialCategoryKey, refKey.EntityID)?.Name;
            }
            else
            {
              // This is a competitive connector, so return the name of the mapped JUMP connector
              var refKey = mapping.ReferencedMaterialKey;
              lormeNixMaterialName = MaterialApi.Definitions.FindMaterial(refKey.MaterialCategoryKey, refKey.EntityID)?.Name;
            }
          }
        }
      }
      return lormeNixMaterialName;
    }

    #region Nested DisplayMaterialProductCache class
    /// <summary>
    /// A cache of DisplayMaterialProducts.
    /// </summary>
    static class AdditionalProductsDataCache
    {
      /// <summary>
      /// The current list of DisplayMaterialProducts
      /// </summary>
      private static readonly List<DisplayMaterialProduct> _allProducts = new List<DisplayMaterialProduct>();

      /// <summary>
      /// A lock object to prevent multiple threads from adding to the collection.
      /// </summary>
      private static readonly object _lockObj = new object();

      /// <summary>
      /// The last Facility up to date
      /// </summary>
      private static System.Guid _facilityAccessorID;

      /// <summary>
      /// The last CostCategory up to date
      /// </summary>
      private static System.Guid _costCategoryID;

      /// <summary>
      /// Read accessor for the collected DisplayMaterialProducts
      /// </summary>
      public static IList<DisplayMaterialProduct> AllProducts
      {
        get
        {
          lock (_lockObj)
          {
            // AsReadOnly wraps the live list rather than copying it. A later ClearProducts or
            // rebuild changes what earlier callers see.
            return _allProducts.AsReadOnly();
          }
        }
      }

      /// <summary>
      /// Thread lock for cache manipulation
      /// </summary>
      public static object LockObj
      {
        get { return _lockObj; }
      }

      /// <summary>
      /// Adds a product to the master list
      /// </summary>
      public static void AddProduct(DisplayMaterialProduct product)
      {
        lock (_lockObj)
        {
          _allProducts.Add(product);
        }
      }

      /// <summary>
      /// Clears the product cache.
      /// </summary>
      public static void ClearProducts()
      {
        lock (_lockObj)
        {
          _allProducts.Clear();
          // Releases the backing array after a clear, so a large previous product set is not kept
          // in memory.
          _allProducts.TrimExcess();
        }
      }

      /// <summary>
      /// Determines if the product cache needs reloading.
      /// </summary>
      public static bool ReloadProductData(LormeNix.Utilities.IFacilityAccessor facilityAccessor, CostCategory costCategory)
      {
        if (ConfigurationRouter.ReadFromDB == false)
          return false;

        // Resolved outside the lock. Only the comparison and the reset need to be atomic.
        var costCategoryHandle = Costing.GetMaterialCostCategory(facilityAccessor, costCategory);

        lock (_lockObj)
        {
          // The cache is rebuilt when it is empty or when the facility or cost category differs
          // from the last build. Otherwise the existing list is reused.
          if (_allProducts.Count == 0 || _facilityAccessorID != facilityAccessor.FacilityID || costCategoryHandle.Id != _costCategoryID)
          {
            // Clear before recording the new IDs, so the list never holds products from a
            // different facility or category than the stored IDs.
            ClearProducts();
            _facilityAccessorID = facilityAccessor.FacilityID;
            _costCategoryID = costCategoryHandle.Id;
            return true;
          }
        }
        return false;
      }
    }
    #endregion
  }
}
