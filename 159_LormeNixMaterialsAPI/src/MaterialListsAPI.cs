using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.API
{
   /// <summary>
   /// Single shared instance, reached through Instance; the constructor is private so no other
   /// instance can be made.
   /// </summary>
   public class MaterialListsAPI
   {
      private static readonly MaterialListsAPI _instance = new MaterialListsAPI();

      private readonly MaterialApi _materialApi;

      private MaterialListsAPI()
      {
         // The material API singleton is captured once here, so every lookup in this class goes
         // through the same data handle.
         _materialApi = MaterialApi.Instance;
      }

      internal static MaterialListsAPI Instance
      {
         get { return _instance; }
      }

      #region Application Categories

      /// <summary>
      /// Gets the specified <see cref="ApplicationCategoryHandle"/> for the given <see cref="Guid"/>
      /// </summary>
      /// <param name="id">The <see cref="Guid"/> of the requested <see cref="ApplicationCategoryHandle"/>.</param>
      /// <returns>The filtered <see cref="ApplicationCategoryHandle"/>.</returns>
      public ApplicationCategoryHandle GetApplicationCategory(Guid id)
      {
         return _materialApi.DataHandle.ApplicationCategoryCollection.Find(id);
      }

      /// <summary>
      /// Gets the collection of <see cref="ApplicationCategoryHandle"/>, optionally filtering <see cref="ApplicationCategoryHandle"/>
      /// by <see cref="ApplicationCategoryHandle.IsUserDefined"/>
      /// </summary>
      /// <param name="isUserdefinedOnly">If true, only user-defined <see cref="ApplicationCategoryHandle"/> are returned.
      /// If false, both defined and user-defined <see cref="ApplicationCategoryHandle"/> are returned.</param>
      /// <returns>The filtered collection of <see cref="ApplicationCategoryHandle"/>.</returns>
      public IEnumerable<ApplicationCategoryHandle> GetApplicationCategories(bool isUserdefinedOnly)
      {
         var cats = _materialApi.DataHandle.ApplicationCategoryCollection;

         if (isUserdefinedOnly)
         {
            // The filter is lazy, so the result reflects the collection's contents when it is
            // enumerated, not when this is called.
            return cats.Where(ap => ap.IsUserDefined);
         }

         return cats;
      }

      /// <summary>
      /// Gets the collection of all <see cref="ApplicationCategoryHandle"/> 
      /// </summary>
      /// <returns>The collection of <see cref="ApplicationCategoryHandle"/>.</returns>
      public IEnumerable<ApplicationCategoryHandle> GetApplicationCategories()
      {
         return GetApplicationCategories(false);
      }

      public IEnumerable<ApplicationCategoryHandle> GetSubApplicationCategories(ApplicationCategoryHandle application)
      {
         // A null application throws when the collection is built, because application.Id is read
         // for every category.
         EntityCollection<ApplicationCategoryHandle> entityCollection = new EntityCollection<ApplicationCategoryHandle>(
            GetApplicationCategories().Where(ac => ac.Parent == application.Id));
         return entityCollection;
      }

      /// <summary>
      /// Gets the collection of <see cref="ApplicationCategoryHandle.Id"/> of child <see cref="ApplicationCategoryHandle"/> 
      /// for given parent <see cref="ApplicationCategoryHandle.Id"/>
      /// </summary>
      /// <returns>The collection of <see cref="ApplicationCategoryHandle.Id"/>.</returns>
      public IEnumerable<Guid> GetChildApplicationCategoryIds(Guid appCatId)
      {
         // Matches direct children only; grandchildren are not included.
         return _materialApi.DataHandle.ApplicationCategoryCollection.Where(ac => ac.Parent == appCatId).
                              Select(ac => ac.Id);
      }

      /// <summary>
      /// Gets fullname (combin of parent's name and category's name) of an <see cref="ApplicationCategoryHandle"/>.
      /// </summary>
      /// <param name="id"><see cref="System.Guid"/> of <see cref="ApplicationCategoryHandle"/>to check.</param>
      /// <returns>string containing full name</returns>
      public string GetApplicationCategoryFullName(Guid id)
      {
         // Reads the cache by indexer, so whether an unknown id throws or returns null depends on
         // that cache.
         return DataModel.Instance.ApplicationCategoryCache[id].FullName;
      }

      /// <summary>
      /// Gets the Id of the <see cref="ApplicationCategoryHandle"/> of type <see cref="ApplicationCategoryEnum"/>
      /// </summary>
      /// <param name="appCatEnum">The <see cref="ApplicationCategoryEnum"/> of the <see cref="ApplicationCategoryHandle"/> to get.</param>
      /// <returns>The Id of the <see cref="ApplicationCategoryHandle"/>.</returns>
      public Guid GetApplicationCategoryId(ApplicationCategoryEnum appCatEnum)
      {
         return MaterialManagement.BusinessModel.AppCatEnumID.GetApplicationCategoryId(appCatEnum);
      }

      /// <summary>
      /// Gets the Id of the <see cref="ApplicationCategoryHandle"/> of type <see cref="ApplicationCategoryType"/>
      /// </summary>
      /// <param name="appCatType">The <see cref="ApplicationCategoryType"/> of the <see cref="ApplicationCategoryHandle"/> to get.</param>
      /// <returns>The Id of the <see cref="ApplicationCategoryHandle"/>.</returns>
      public Guid GetApplicationCategoryId(ApplicationCategoryType appCatType)
      {
         return ApplicationCategoryMap.GetApplicationCategoryId(appCatType);
      }

      /// <summary>
      /// Gets the <see cref="IDictionary"/> of <see cref="ApplicationCategoryEnum"/> to <see cref="ApplicationCategoryHandle"/>
      /// </summary>
      /// <returns>The <see cref="IDictionary"/>.</returns>
      public IDictionary<ApplicationCategoryEnum, ApplicationCategoryHandle> GetApplicationCategoriesEnumMap()
      {
         //Ignore "User-Defined" entries

         Dictionary<ApplicationCategoryEnum, ApplicationCategoryHandle> appCats = new Dictionary<ApplicationCategoryEnum, ApplicationCategoryHandle>();
         // ToDictionary throws if two categories share an Id.
         Dictionary<Guid, ApplicationCategoryHandle> joisis = GetApplicationCategories().ToDictionary(category => category.Id);

         // Enum values with no matching category are skipped, so the map can hold fewer entries
         // than the enum has values.
         foreach (ApplicationCategoryEnum appType in Enum.GetValues(typeof(ApplicationCategoryEnum)).Cast<ApplicationCategoryEnum>())
         {
            // Two enum values that resolve to the same Id each get their own entry pointing at the
            // same category.
            Guid guid = GetApplicationCategoryId(appType);
            ApplicationCategoryHandle appCat;
            if (joisis.TryGetValue(guid, out appCat))
            {
               appCats.Add(appType, appCat);
            }
         }

         return appCats;
      }

      /// <summary>
      /// Gets the <see cref="IDictionary"/> of <see cref="ApplicationCategoryType"/> to <see cref="ApplicationCategoryHandle"/>
      /// </summary>
      /// <returns>The <see cref="IDictionary"/>.</returns>
      public IDictionary<ApplicationCategoryType, ApplicationCategoryHandle> GetApplicationCategoryTypeMap()
      {
         Dictionary<ApplicationCategoryType, ApplicationCategoryHandle> appCats = new Dictionary<ApplicationCategoryType, ApplicationCategoryHandle>();
         // ToDictionary throws if two categories share an Id.
         Dictionary<Guid, ApplicationCategoryHandle> joisis = GetApplicationCategories().ToDictionary(category => category.Id);

         // Types with no matching category are left out of the map.
         foreach (var appType in Enum.GetValues(typeof(ApplicationCategoryType)).Cast<ApplicationCategoryType>())
         {
            Guid guid = GetApplicationCategoryId(appType);
            ApplicationCategoryHandle appCat;
            if (joisis.TryGetValue(guid, out appCat))
            {
               appCats.Add(appType, appCat);
            }
         }

         return appCats;
      }

      /// <summary>
      /// Gets the collection of <see cref="MaterialModel"/>s for the appCat specified.
      /// </summary>
      /// <param name="appCat">the application category to get models from</param>
      /// <returns>collection of <see cref="MaterialModel"/></returns>
      public IEnumerable<MaterialModel> GetApplicationMaterials(ApplicationCategoryModel appCat, IOrganization org, bool isInventoryOnly)
      {
         // When all materials are wanted, the organization is never read, so a null org is only a
         // problem in the inventory case.
         if (!isInventoryOnly)
         {
            return GetApplicationMaterials(appCat);
         }

         // Without a costing block there is no inventory, so the result is empty.
         BlockHandle costing = MaterialApi.Instance.GetCostingConfigurationBlock(org);
         if (costing == null)
         {
            return Enumerable.Empty<MaterialModel>();
         }

         // Materials are grouped by material category so each category's inventory is looked up
         // once rather than once per material.
         Dictionary<Guid, List<MaterialModel>> materialsByCategory = new Dictionary<Guid, List<MaterialModel>>();
         foreach (MaterialModel material in GetApplicationMaterials(appCat))
         {
            List<MaterialModel> matList;
            if (!materialsByCategory.TryGetValue(material.MaterialCategory.Id, out matList))
            {
               matList = new List<MaterialModel>();
               materialsByCategory.Add(material.MaterialCategory.Id, matList);
            }
            matList.Add(material);
         }

         List<MaterialModel> inventoryList = new List<MaterialModel>();
         foreach (var kvp in materialsByCategory)
         {
            Guid catId = kvp.Key;
            // Each material is kept only if its category's inventory flags it as held. The order
            // follows the grouping, not the original order.
            MaterialCategoryInventoryHandle categoryInventory = costing.InventoryCollection[catId];
            foreach (MaterialModel material in kvp.Value)
            {
               if (categoryInventory[material.Id])
               {
                  inventoryList.Add(material);
               }
            }
         }
         return inventoryList;
      }

      /// <summary>
      /// Gets the collection of <see cref="MaterialModel"/>s for the appCat specified.
      /// </summary>
      /// <param name="appCat">the application category to get models from</param>
      /// <returns>collection of <see cref="MaterialModel"/></returns>
      public IEnumerable<MaterialModel> GetApplicationMaterials(ApplicationCategoryModel appCat)
      {
         List<MaterialModel> list = new List<MaterialModel>();
         // A null or invalid category means every category; the recursion always passes a real
         // cache entry, so it goes only one level deep.
         if (appCat != null && appCat.IsValid)
         {
            // User-defined categories list their materials directly. Others collect them through
            // material categories, dropping obsolete and inapplicable materials.
            if (appCat.IsUserDefined)
            {
               list.AddRange(appCat.Materials);
            }
            else if (!appCat.IsUserDefined)
            {
               foreach (MaterialCategoryModel cat in appCat.MaterialCategories)
               {
                  list.AddRange(cat.Materials.Where(m => !m.IsObsolete && appCat.Handle.IsApplicable(m.MaterialHandle)));
               }
            }
         }
         else
         {
            // A material reachable from several categories is added once for each, so this list
            // can hold duplicates.
            foreach (ApplicationCategoryModel cat in GetApplicationCategoryModels(false))
            {
               list.AddRange(GetApplicationMaterials(cat));
            }
         }

         return list;
      }

      /// <summary>
      /// Gets the collection of all <see cref="ApplicationCategoryModel"/> 
      /// </summary>
      /// <param name="isUserdefinedOnly"></param>
      /// <returns>The collection of <see cref="ApplicationCategoryModel"/>.</returns>
      public IEnumerable<ApplicationCategoryModel> GetApplicationCategoryModels(bool isUserdefinedOnly = false)
      {
         if (!isUserdefinedOnly)
         {
            return DataModel.Instance.ApplicationCategoryCache;
         }

         return DataModel.Instance.ApplicationCategoryCache.Where(ac => ac.IsUserDefined);
      }

      #endregion Application Categories

      #region Consider Lists

      /// <summary>
      /// Returns true if the specified material is in the given consider list
      /// </summary>
      /// <param name="material">The material to check</param>
      /// <param name="considerGroup">The consider list to check within</param>
      /// <returns>true if the consider list contains the specified material; false otherwise</returns>
      public bool IsMaterialInConsiderList(MaterialHandle material, ConsiderGroupHandle considerGroup)
      {
         // Compares by entity Id only, so a key with the same Id under another material category
         // still counts as a match.
         return considerGroup.MaterialList.Any(mk => mk.EntityID == material.Id);
      }

      /// <summary>
      /// Returns the index of the given material within the given material list
      /// </summary>
      /// <param name="material">The material to find</param>
      /// <param name="materialList">The material list to find the material in</param>
      /// <returns>the index of the material, or -1 if not found</returns>
      public int GetMaterialIndex(MaterialHandle material, ConsiderGroupHandle materialList)
      {
         // Compares the material list's entries against the raw material Id through IndexOf.
         return materialList.MaterialList.IndexOf(material.Id);
      }

      /// <summary>
      /// Gets all of the materials in the the given group
      /// </summary>
      /// <param name="considerGroup">The group to get the materials from</param>
      /// <returns>An enumeration of materials in the group</returns>
      public IEnumerable<MaterialHandle> GetConsiderMaterials(ConsiderGroupHandle considerGroup)
      {
         // Keys whose material no longer resolves are dropped silently, so the result can be
         // shorter than the list.
         return considerGroup.MaterialList.Select(mk => DefinitionsAPI.Instance.FindMaterial(mk.MaterialCategoryKey, mk.EntityID)).Where(m => m != null);
      }

      /// <summary>
      /// Gets all of the consider lists for a given application category
      /// </summary>
      /// <param name="appCatId">The id of the application category to gather lists for</param>
      /// <param name="org">Organization to get the consider lists with.</param>
      /// <returns>An enumeration of material lists in the given application category</returns>
      public IEnumerable<ConsiderGroupHandle> GetAllConsiderLists(Guid appCatId, IOrganization org)
      {
         BlockHandle costingConfigBlock = _materialApi.GetCostingConfigurationBlock(org);
         if (costingConfigBlock == null)
         {
            // A missing costing block is a data error here and throws, unlike
            // GetAllConsiderListModels, which returns an empty sequence.
            throw new ArgumentOutOfRangeException("Data error: costing block not found.");
         }

         return costingConfigBlock.ConsiderGroupCollection.Where(cl => cl.ApplicationCategoryID == appCatId);
      }

      /// <summary>
      /// Gets all of the consider lists
      /// </summary>
      /// <param name="org">Organization to get the consider lists with.</param>
      /// <returns>An enumeration of material lists in the given application category</returns>
      public IEnumerable<ConsiderListModel> GetAllConsiderListModels(IOrganization org)
      {
         BlockHandle costingConfigBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
         if (costingConfigBlock == null)
         {
            return Enumerable.Empty<ConsiderListModel>();
         }

         return DataModel.Instance.ConsiderListCache.GetByBlock(costingConfigBlock.Id);
      }

      /// <summary>
      /// Gets all of the considerLists for a specified application category
      /// </summary>
      /// <param name="appCatId">The id of the application category to gather MaterialLists From</param>
      /// <param name="org">Organization to get the MaterialLists with.</param>
      /// <returns>An enumeration of Considerlist in the given Considergroup</returns>
      public IEnumerable<ConsiderGroupHandle> GetConsiderLists(Guid appCatId, IOrganization org)
      {
         // Lists with no materials are left out, so empty lists can never be found through the
         // lookups that use this.
         return GetAllConsiderLists(appCatId, org).Where(cl => cl.MaterialList.Any());
      }

      /// <summary>
      /// Gets all of the consider lists
      /// </summary>
      /// <param name="org">Organization to query block by.</param>
      /// <returns>An enumeration of consider lists</returns>
      public IEnumerable<ConsiderGroupHandle> GetAllConsiderLists(IOrganization org)
      {
         BlockHandle costingConfigBlock = _materialApi.GetCostingConfigurationBlock(org);
         if (costingConfigBlock == null)
         {
            throw new ArgumentOutOfRangeException("Data error: costing block not found.");
         }

         return costingConfigBlock.ConsiderGroupCollection;
      }

      /// <summary>
      /// Gets all of the considerLists that are not empty
      /// </summary>
      /// <param name="org">Organization to query block by.</param>
      /// <returns>An enumeration of consider lists</returns>
      public IEnumerable<ConsiderGroupHandle> GetConsiderLists(IOrganization org)
      {
         // Lists with no materials are left out.
         return GetAllConsiderLists(org).Where(cl => cl.MaterialList.Any());
      }

      /// <summary>
      /// Gets the specified ConsiderGroup with a given Guid in a specified App Category
      /// </summary>
      /// <param name="materialListsID">The Guid for the ConsiderGroup to get</param>
      /// <remarks>If there is no MaterialList with that Guid specified, then the BlockAPIs first material list is returned</remarks>
      /// <param name="appCatId">The application category to gather the material list from</param>
      /// <param name="returnNullWhenIdNotFound">if false, then the first found in the appcat will be returned</param>
      /// <returns>a ConsiderGroup</returns>
      public ConsiderGroupHandle GetConsiderList(Guid materialListsID, Guid appCatId, bool returnNullWhenIdNotFound)
      {
         // Passes a null organization on; what the costing block lookup does with null decides
         // which lists are seen.
         return GetConsiderList(materialListsID, appCatId, null, returnNullWhenIdNotFound);
      }

      /// <summary>
      /// Gets the specified ConsiderGroup with based on a given material
      /// </summary>
      /// <param name="material">The Material to find the consider lists for</param>
      /// <remarks>If there is no material list with the specified material found, or if the appropriate appcat isn't found, Set to Appcat.AlwaysAdd
      /// but if neither of those groups are found, It should just return the first consider group</remarks>
      /// <param name="appCatId">The application category to gather the consider list from</param>
      /// <param name="org">Organization to query block by.</param>
      /// <returns>a ConsiderGroup</returns>
      public ConsiderGroupHandle GetConsiderList(MaterialHandle material, Guid appCatId, IOrganization org)
      {
         // The lazy query is enumerated again by each FirstOrDefault below, so the costing block
         // is looked up more than once.
         IEnumerable<ConsiderGroupHandle> lists = GetConsiderLists(appCatId, org);
         //Get Default list
         ConsiderGroupHandle defaultConsiderList = lists.FirstOrDefault(item => item.IsDefault);
         // The default list wins when it holds the material, even if an earlier list also holds
         // it.
         if (defaultConsiderList != null && defaultConsiderList.MaterialList.Contains(material.Id))
            return defaultConsiderList;

         //Find material based on site material list somewhere
         ConsiderGroupHandle currentConsiderList = lists.FirstOrDefault(item => item.MaterialList.Contains(material.Id));
         if (currentConsiderList != null)
         {
            return currentConsiderList;
         }

         // If the material is in no list, the default list is returned, or the first list if there
         // is no default. This is null only when there are no non-empty lists.
         return defaultConsiderList == null ? lists.FirstOrDefault() : defaultConsiderList;

      }

      /// <summary>
      /// Gets the specified ConsiderGroup with a given Guid in a specified App Category
      /// </summary>
      /// <param name="considerGroupId">The Guid for the ConsiderGroup to get</param>
      /// <remarks>If there is no list with that Guid specified, then the appropriate the default consider group is returned</remarks>
      /// <param name="appCatId">The application category to gather the material list from</param>
      /// <param name="org">Organization to query </param>
      /// <param name="returnNullWhenIdNotFound">if false, then the first found in the appcat will be returned</param>
      /// <returns>a ConsiderGroup</returns>
      public ConsiderGroupHandle GetConsiderList(Guid considerGroupId, Guid appCatId, IOrganization org, bool returnNullWhenIdNotFound)
      {
         IEnumerable<ConsiderGroupHandle> lists = GetConsiderLists(appCatId, org);
         ConsiderGroupHandle considerGroup = lists.FirstOrDefault(item => item.Id.Equals(considerGroupId));
         // An Id that is not found gives null when returnNullWhenIdNotFound is true. Otherwise the
         // fallback is the default list, then the first list.
         if (considerGroup == null && lists.Any() && !returnNullWhenIdNotFound)
         {
            considerGroup = lists.FirstOrDefault(item => item.IsDefault);
            if (considerGroup == null)
            {
               considerGroup = lists.FirstOrDefault();
            }
         }
         return considerGroup;
      }

      public bool IsConsiderListInApplicationCategory(ConsiderGroupHandle considerGroup, Guid appCatId, IOrganization org)
      {
         // Only non-empty lists count, so an empty list in the category gives false.
         return GetConsiderLists(appCatId, org).Contains(considerGroup);
      }

      #endregion Consider Lists

      #region Materials

      /// <summary>
      /// Returns the material for the first key of the first non-empty list, or null when there is
      /// none.
      /// </summary>
      public IMaterial GetFirstMaterial(Guid appCatId, IOrganization org)
      {
         IEnumerable<ConsiderGroupHandle> considerGroups = GetConsiderLists(appCatId, org);
         foreach (ConsiderGroupHandle considerGroup in considerGroups)
         {
            MaterialKey mk = considerGroup.MaterialList.FirstOrDefault();
            if (mk != null)
            {
               return DataModel.Instance.MaterialCache[mk].Entity;
            }
         }

         return null;
      }

      #endregion

      #region Material Defaults

      /// <summary>
      /// Get the MaterialDefaultScheme in the Costing Block.
      /// </summary>
      /// <param name="org">Organzation</param>
      /// <returns>List of MaterialDefaultScheme</returns>
      public IEnumerable<MaterialDefaultSchemeHandle> GetTrussLumberDefaultsSchemes(IOrganization org)
      {
         var block = MaterialApi.Instance.GetCostingConfigurationBlock(org);
         if (block == null)
         {
            return Enumerable.Empty<MaterialDefaultSchemeHandle>();
         }

         // found some defect in data that cause sorting to fail later, so validate on the way in for the
         // critical path cases
         DataModel.ValidateMaterialDefaultSchemesWithSave(MaterialApi.Data, block);

         return block.MaterialDefaultSchemeCollection;
      }

      /// <summary>
      /// Gets the Default scheme from the scheme set, or null if no suitable scheme present in props
      /// </summary>
      /// <param name="schemeSet">The set of schemes to operate on</param>
      /// <returns>The scheme, or null if no suitable scheme in props</returns>
      public MaterialDefaultSchemeHandle GetDefaultMaterialDefaultsScheme(IEnumerable<MaterialDefaultSchemeHandle> schemeSet)
      {
         // With an empty set this returns null; otherwise it returns the first scheme marked
         // default, or the first scheme.
         if (!schemeSet.Any())
         {
            return null;
         }

         foreach (MaterialDefaultSchemeHandle scheme in schemeSet)
         {
            if (IsDefaultMaterialDefaultsScheme(scheme))
               return scheme;
         }

         // No defaults found, so get first
         return schemeSet.First();
      }

      /// <summary>
      /// Get the MaterialDefaultScheme in the Costing Block, and then gets the defaults from the default scheme
      /// </summary>
      /// <param name="schemeSet">List of MaterialDefaultScheme</param>
      /// <returns>List of TrussLumberDefaultHandles</returns>
      public IEnumerable<TrussLumberDefaultHandle> GetDefaultTrussLumberDefaults(IEnumerable<MaterialDefaultSchemeHandle> schemeSet)
      {
         var scheme = GetDefaultMaterialDefaultsScheme(schemeSet);
         if (scheme != null)
         {
            return GetTrussLumberDefaultsFromScheme(scheme);
         }
         // Null means there was no scheme. A scheme whose collection is null also gives null.
         return null;
      }

      /// <summary>
      /// Gets If the scheme passed in is the Default.
      /// </summary>
      public bool IsDefaultMaterialDefaultsScheme(MaterialDefaultSchemeHandle scheme)
      {
         return scheme != null && scheme.IsDefault;
      }

      /// <summary>
      /// Gets the list of TrussLumberDefaults from the MaterialDefaultScheme.
      /// </summary>
      /// <param name="scheme">Material default scheme reference</param>
      /// <returns>List of TrussLumberDefaults.  May return null if scheme is null.</returns>
      public IEnumerable<TrussLumberDefaultHandle> GetTrussLumberDefaultsFromScheme(MaterialDefaultSchemeHandle scheme)
      {
         IEnumerable<TrussLumberDefaultHandle> defaults = null;
         if (scheme != null)
         {
            TrussLumberDefaultCollection tlds = scheme.TrussLumberDefaultCollection;
            if (tlds != null)
            {
               defaults = tlds;
            }
         }
         return defaults;
      }

      /// <summary>
      /// Compares two lists to see if they are equal
      /// </summary>
      /// <param name="defaultList1">The first one</param>
      /// <param name="defaultList2">Second one</param>
      /// <returns>True or false based on equality.</returns>
      public bool AreTrussLumberDefaultsListsEqual(IEnumerable<TrussLumberDefaultHandle> defaultList1, IEnumerable<TrussLumberDefaultHandle> defaultList2)
      {
         //If both lists are null, they consider them equal
         if (defaultList1 == null && defaultList2 == null)
         {
            // Two null lists count as equal.
            return true;
         }

         if (defaultList1 == null || defaultList2 == null)
         {
            return false;
         }

         // Count enumerates each sequence, so the lists may be enumerated more than once.
         int count = defaultList1.Count();
         if (count != defaultList2.Count())
         {
            return false;
         }

         // Matching is by truss type. ToDictionary throws if the second list repeats a truss type.
         Dictionary<Guid, TrussLumberDefaultHandle> map = defaultList2.ToDictionary(d => d.TrussTypeID);

         foreach (TrussLumberDefaultHandle current in defaultList1)
         {
            TrussLumberDefaultHandle other;
            if (map.TryGetValue(current.TrussTypeID, out other))
            {
               // Entries with the same Id are taken as equal without comparing their content.
               // Otherwise Same decides.
               if (current.Id != other.Id)
               {
                  if (!current.Same(other))
                  {
                     return false;
                  }
               }
            }
            else
            {
               return false;
            }
         }

         return true;
      }

      #region Private members

      private enum MemberLumberSettingDefaultItem
      {
         Material = 0,
         ConsiderList = 1
      };
      #endregion

      #endregion

      /// <summary>
      /// The application category's materials as above; with <paramref name="addAccessoryCategories"/>
      /// the materials of the application categories placed under it (its accessory categories)
      /// follow, each once. With <paramref name="isInventoryOnly"/> only those held in the
      /// organization's inventory are kept.
      /// </summary>
      public IEnumerable<MaterialModel> GetApplicationMaterials(ApplicationCategoryModel appCat, IOrganization org, bool isInventoryOnly = false, bool addAccessoryCategories = false)
      {
         List<MaterialModel> list = GetApplicationMaterials(appCat, org, isInventoryOnly).ToList();
         if (addAccessoryCategories && appCat != null)
         {
            foreach (ApplicationCategoryModel accessoryCategory in GetApplicationCategoryModels(false).Where(ac => ac.ParentApplicationCategoryID == appCat.Id && ac.Id != appCat.Id))
            {
               list.AddRange(GetApplicationMaterials(accessoryCategory, org, isInventoryOnly).Where(m => !list.Contains(m)));
            }
         }

         return list;
      }
   }
}
