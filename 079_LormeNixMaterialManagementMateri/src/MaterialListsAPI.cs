#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers.MaterialDefaults;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.ModelAccess;
using Fixity = LormeNix.MaterialManagement.BusinessEntities.Fixity;
#endregion

namespace LormeNix.MaterialManagement.MaterialsAPI
{
	/// <summary>
    /// API to deal with Material Lists
	/// </summary>
    public class MaterialListsAPI
    {
        /// <summary>
        /// The single shared instance, created when the type is first used. The constructor is
        /// private, so callers reach this class only through Instance.
        /// </summary>
        static readonly MaterialListsAPI _instance = new MaterialListsAPI();

        #region Internal Methods
        /// <summary>
        /// This is read through MaterialApi on every access, so it always reflects that API's
        /// current DataHandle rather than one captured when this class was created.
        /// </summary>
        static DataHandle _data { get { return MaterialApi.Instance.DataHandle; } }

        private enum MemberLumberSettingDefaultItem
        {
            Material,
            ConsiderList,
        }

        /// <summary>
        /// Construct.  Hide this.
        /// </summary>
        private MaterialListsAPI() { }

        /// <summary>
        /// The single instance.
        /// </summary>
        internal static MaterialListsAPI Instance
        {
            get { return _instance; }
        }

        #region IApplicationCategory Methods

        /// <summary>
        /// Get the application category by Id.
        /// </summary>
        /// <param name="id">Id of the Application Category Id</param>
        /// <returns>The Application Category that matches the Id</returns>
        public IApplicationCategory GetApplicationCategory(Guid id)
        {
            return ApplicationCategoryManagerBC.Get(id);
            
        }

        public IApplicationCategory GetApplicationCategory(ApplicationCategoryEnum appCatEnum)
        {
            return ApplicationCategoryManagerBC.GetApplicationCategory(appCatEnum);
        }

        public IEnumerable<ApplicationCategoryEnum> GetApplicationCategoryTypes(IApplicationCategory applicationCategory)
        {
            return ApplicationCategoryManagerBC.GetApplicationCategoryTypes(applicationCategory);
        }

        public IList<IApplicationCategory> GetApplicationCategories(bool isUserdefinedOnly)
        {
            // GetByParent fills the list that is passed in, starting from the root organization.
            // The list must exist before the call.
            List<ApplicationCategory> appCats = new List<ApplicationCategory>();
            ApplicationCategoryManagerBC.GetByParent(MaterialApi.Instance.RootOrganization, appCats);
            if (isUserdefinedOnly)
            {
                // The result is a new collection each time, so callers may change it without
                // touching the category data.
                return new EntityCollection<IApplicationCategory>(appCats.Where(ac => ac.IsUserDefined).Cast<IApplicationCategory>());
            }
            else
            {
                return new EntityCollection<IApplicationCategory>(appCats.Cast<IApplicationCategory>());
            }
        }

        /// <summary>
        /// Get all of the application categories
        /// </summary>
        /// <returns>List of IApplicationCategory</returns>
        public IList<IApplicationCategory> GetApplicationCategories()
        {
            return GetApplicationCategories(false);
        }

        public IEnumerable<ApplicationCategoryModel> GetApplicationCategoryModels(bool isUserdefinedOnly = false)
        {
            // This reads the cached models directly. Nothing is copied, and the filter runs lazily
            // each time the result is enumerated.
            return isUserdefinedOnly ? DataModel.Instance.ApplicationCategoryCache.Where(ac => ac.IsUserDefined) : DataModel.Instance.ApplicationCategoryCache;
        }
        #region Enterprise Sync

        public IEnumerable<MaterialManagement.BusinessEntities.MaterialList.ReadOnlyApplicationCategory> GetApplicationCategoriesLightweight()
        {
            return ReadOnlyCategoryManagerBC.GetApplicationCategories();
        }

        public BusinessEntities.MaterialList.ReadOnlyApplicationCategory GetApplicationCategoryLightweight(Guid applicationCategoryId)
        {
            return ReadOnlyCategoryManagerBC.GetApplicationCategory(applicationCategoryId);
        }

        #endregion

        /// <summary>
        /// Get application categories
        /// </summary>
        /// <returns></returns>
        public List<ApplicationCategoryModel> GetApplicationCategoryModel()
        {
            return DataModel.Instance.ApplicationCategoryCache.ToList();
        }

        public IDictionary<ApplicationCategoryEnum, ApplicationCategoryModel> GetApplicationCategoriesEnumMapModel()
        {
            var enumIdMap = new Dictionary<ApplicationCategoryEnum, ApplicationCategoryModel>();
            // Keyed by category Id so each enum value can be matched with one lookup. ToDictionary
            // throws if two cached models share an Id.
            var allAppCats = GetApplicationCategoryModel().ToDictionary(category => category.Id);
            // Enum values whose category Id is not in the cache are left out of the map, so the
            // map can hold fewer entries than the enum has values.
            foreach (var enumType in ((ApplicationCategoryEnum[])Enum.GetValues(typeof(ApplicationCategoryEnum))))
            {
                var id = ApplicationCategoryManagerBC.GetApplicationCategoryId(enumType);
                ApplicationCategoryModel model;
                if (allAppCats.TryGetValue(id, out model))
                {
                    enumIdMap.Add(enumType, model);
                }
            }
            return enumIdMap;
        }

        public IDictionary<ApplicationCategoryEnum, BusinessEntities.MaterialList.ReadOnlyApplicationCategory> GetApplicationCategoriesEnumMapLightweight()
        {
            return ReadOnlyCategoryManagerBC.GetApplicationCategoriesEnumMap();
        }

        public IEnumerable<Guid> GetChildApplicationCategoryIds(Guid appCatId)
        {
            // This reads the live collection lazily, so the ids reflect the collection when the
            // result is enumerated, not when this method was called.
            return
                _data.ApplicationCategoryCollection.Where(ac => ac.Parent == appCatId).
                    Select(ac => ac.Id);
        }

        public IList<BrokenRule> DeleteApplicationMaterial(IApplicationCategory applicationCategory , ApplicationMaterial applicationMaterial)
        {
            // The category is not required here, so a null category gives an empty rule list
            // instead of an exception.
            var appCat = GetApplicationCategoryEntity(applicationCategory, false);
            var brokenRules = new List<BrokenRule>();
            if(appCat != null && applicationMaterial != null)
            {
                // The material is taken out of the category's in-memory list before the manager
                // deletes it. The broken rules the manager returns are passed back unchanged.
                appCat.GetApplicationMaterials().Remove(applicationMaterial);
                brokenRules = ApplicationMaterialManagerBC.Delete(applicationMaterial);
                }
            return brokenRules;
            }

        private static ApplicationCategory GetApplicationCategoryEntity(IApplicationCategory applicationCategory , bool isRequired  = true)
        {
            // Null is rejected only when isRequired is set. Otherwise null passes through and the
            // method returns null.
            if(applicationCategory == null && isRequired)
            {
                throw new ArgumentNullException("applicationCategory");
            }
            // An interface that is already the entity is used as it is. Any other implementation
            // is loaded again by its Id.
            var appCat = applicationCategory as ApplicationCategory;
            if(appCat == null && applicationCategory != null )
            {
                appCat = ApplicationCategoryManagerBC.Get(applicationCategory.Id);
            }
            return appCat;
        }

        public IList<IApplicationCategory> GetSubApplicationCategories(IApplicationCategory application)
        {
            // Only direct children are returned, matched by the parent's Id. Categories with no
            // parent are skipped.
            var subApps = from ac in GetApplicationCategories()
                          where ac.ParentApplicationCategory != null && ac.ParentApplicationCategory.Id == application.Id
                          select ac;
            return new EntityCollection<IApplicationCategory>(subApps);
        }

        /// <summary>
        /// With isInventoryOnly set, only materials marked in stock in the organization's costing
        /// configuration block are kept.
        /// </summary>
        public IList<IMaterial> GetApplicationMaterials(IApplicationCategory appCat, IOrganization org, bool isInventoryOnly)
        {
            if (!isInventoryOnly)
            {
                return GetApplicationMaterials(appCat);
            }

            IConfigurationBlock currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            var block = DataModel.Instance.BlockCache[currentBlock.Id];
            // Materials are grouped by material category so that the inventory table for each
            // category is fetched only once.
            Dictionary<Guid, List<IMaterial>> appCatMats = new Dictionary<Guid, List<IMaterial>>();
            foreach (var mat in GetApplicationMaterials(appCat))
            {
                List<IMaterial> mats;
                if (!appCatMats.TryGetValue(mat.MaterialCategoriesId, out mats))
                {
                    mats = new List<IMaterial>();
                    appCatMats.Add(mat.MaterialCategoriesId, mats);
                }
                mats.Add(mat);
            }
            var ret = new List<IMaterial>();
            // The output is ordered by category group in dictionary enumeration order, not in the
            // order the source list had.
            foreach (var matCats in appCatMats)
            {
                var key = matCats.Key;
                // The inventory is indexed by material category Id and gives a true or false stock
                // flag per material Id.
                var inventory = block.Handle.InventoryCollection[key];
                foreach (var mat in matCats.Value)
                {
                    if (inventory[mat.Id])
                    {
                        ret.Add(mat);
                    }
                }
            }
            return ret;
        }

        public IList<IMaterial> GetApplicationMaterials(IApplicationCategory appCat)
        {
            EntityCollection<IMaterial> appMats = new EntityCollection<IMaterial>();
            ApplicationCategory apEntity = GetApplicationCategoryEntity(appCat, false);
            if (apEntity != null)
            {
                // A user-defined category lists its materials directly. Any other category asks
                // the manager for them.
                if (apEntity.IsUserDefined)
                {
                    appMats.AddRange(apEntity.ApplicationMaterials.Select(am => am.Material));
                }
                else
                {
                    appMats.AddRange(ApplicationMaterialManagerBC.GetMaterialsByLormeNixApplicationCategory(apEntity));    
                }
            }
            else
            {
                // A null or unresolved category means every category. A material that belongs to
                // more than one category appears once for each.
                foreach(var entity in GetApplicationCategories())
                {
                    appMats.AddRange(GetApplicationMaterials(entity));
                }
            }
            return appMats;
        }

        /// <summary>
        /// This is the model-based form of the inventory filter above and follows the same
        /// grouping, ordering and stock rules.
        /// </summary>
        public IEnumerable<MaterialModel> GetApplicationMaterials(ApplicationCategoryModel appCat, IOrganization org, bool isInventoryOnly)
        {
            if (!isInventoryOnly)
            {
                return GetApplicationMaterials(appCat);
            }

            IConfigurationBlock currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            var block = DataModel.Instance.BlockCache[currentBlock.Id];
            Dictionary<Guid, List<MaterialModel>> appCatMats = new Dictionary<Guid, List<MaterialModel>>();
            foreach (var mat in GetApplicationMaterials(appCat))
            {
                List<MaterialModel> mats;
                if (!appCatMats.TryGetValue(mat.MaterialCategory.Id, out mats))
                {
                    mats = new List<MaterialModel>();
                    appCatMats.Add(mat.MaterialCategory.Id, mats);
                }
                mats.Add(mat);
            }
            var ret = new List<MaterialModel>();
            foreach (var matCats in appCatMats)
            {
                var key = matCats.Key;
                var inventory = block.Handle.InventoryCollection[key];
                foreach (var mat in matCats.Value)
                {
                    if (inventory[mat.Id])
                    {
                        ret.Add(mat);
                    }
                }
            }
            return ret;
        }

        public IEnumerable<MaterialModel> GetApplicationMaterials(ApplicationCategoryModel appCat)
        {
            var mats = new List<MaterialModel>();
            // An invalid model is handled the same way as a null one: the materials of every
            // category are gathered.
            if (appCat != null && appCat.IsValid)
            {
                if (appCat.IsUserDefined)
                {
                    mats.AddRange(appCat.Materials);
                }
                else if(!appCat.IsUserDefined)
                {
                    foreach (var catModel in appCat.MaterialCategories)
                    {
                        // For categories that are not user-defined, obsolete materials and
                        // materials the category cannot use are dropped. User-defined lists are
                        // taken as stored.
                        mats.AddRange(catModel.Materials.Where(m => !m.IsObsolete && appCat.Handle.IsApplicable(m.MaterialHandle)));
                    }
                }
            }
            else
            {
                foreach (var entity in GetApplicationCategoryModels(false))
                {
                    mats.AddRange(GetApplicationMaterials(entity));
                    }
                }
            return mats;
            }
        #endregion

        #region IConsiderList Methods


        /// <summary>
        /// Determine if iMaterial is in the ConsiderList.
        /// </summary>
        /// <param name="material">LormeNix IMaterial</param>
        /// <param name="considerList">List of considered materials</param>
        /// <returns>True if the material is in the list, False otherwise</returns>
        public bool IsMaterialInConsiderList(IMaterial material, IConsiderList considerList)
        {
            // Only the concrete ConsiderList type can be checked. Any other implementation, or a
            // null argument, gives false.
            var cl = considerList as ConsiderList;
            if (cl == null || material == null)
            {
                return false;
            }

            return cl.ConsiderMaterialsCollection.Any(cm => cm.MaterialsID.Equals(material.Id));
        }

        /// <summary>
        /// Get the index of the material in the list
        /// </summary>
        ///////////////////
        // Parameters
        //  material
        //  materialList
        // Returns
        //      >=0     Material found. Index of materials
        //      -1      material not found
        ///////////////////
        public int GetMaterialIndex(IMaterial material, IConsiderList materialList)
        {
            return ConsiderListManagerBC.GetMaterialIndex(material, materialList);
        }

        public T[] GetMaterials<T>(IConsiderList considerList, IMaterial prevMat, IFixity fixity, float requiredThickness, float requiredDepth) where T : class, IMaterial
        {
            T[] ret = null;
            if (considerList != null)
            {
                // Materials that are not of type T, and those outside the fixity for the required
                // depth and thickness, are dropped. A null list gives null, not an empty array.
                ret = considerList.Materials.Select(m => m as T).Where(m => m != null && ConsiderListManagerBC.IsWithinFixity(m, fixity, requiredDepth,
                    requiredThickness, prevMat)).ToArray();
            }
            return ret;
        }

        public T[] GetMaterials<T>(IConsiderList considerList) where T : class, IMaterial
        {
            T[] ret = null;
            if (considerList != null)
            {
                // A null list gives null. Otherwise only materials of type T are returned, in list
                // order.
                ret = considerList.Materials.OfType<T>().ToArray();
            }
            return ret;
        }

        /// <summary>
        /// Get all consider lists for an application category on a company
        /// </summary>
        /// <param name="ap">ILormeNix Application Category object</param>
        /// <param name="org">ILormeNix IOrganization (company) object</param>
        /// <returns>List of IConsiderList objects</returns>
        public IList<IConsiderList> GetAllConsiderLists(IApplicationCategory ap, IOrganization org)
        {
            // The category is required here, so null throws ArgumentNullException.
            ApplicationCategory apEntity = GetApplicationCategoryEntity(ap, true);
            var block = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            var rawEntities = ConsiderListManagerBC.GetConsiderLists(apEntity, block);
            var convertedEntities = new EntityCollection<IConsiderList>(
                from e in rawEntities
                select e as IConsiderList);
            return convertedEntities;
        }

        /// <summary>
        /// Get all consider lists with more than 1 material for an application category on a company
        /// </summary>
        /// <param name="ap">ILormeNix Application Category object</param>
        /// <param name="org">ILormeNix IOrganization (company) object</param>
        /// <returns>List of IConsiderList objects</returns>
        public IList<IConsiderList> GetConsiderLists(IApplicationCategory ap, IOrganization org)
        {
            var allLists = GetAllConsiderLists(ap, org);
            // A list is kept when it holds at least one material. Empty lists are dropped, and
            // each list is cast to the concrete ConsiderList type to count its materials.
            return new EntityCollection<IConsiderList>(allLists.Where(c => (c as ConsiderList).ConsiderMaterialsCollection.Count > 0));
        }

        /// <summary>
        /// Get default material for the given application category and organization.
        /// </summary>
        /// <param name="ap">application category to find the default material for</param>
        /// <param name="org">organization to find the default material on</param>
        /// <param name="considerList">if method returns true, then this is the consider list of the default material - else it is null</param>
        /// <param name="material">if method returns true, then this is the default material - else it is null</param>
        /// <returns>true if default material found, false if not found</returns>
        public bool GetDefaultMaterial(IApplicationCategory ap, IOrganization org, out IConsiderList considerList, out IMaterial material)
        {
            if (ap != null)
            {
                IConfigurationBlock configurationBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
                if (configurationBlock != null)
                {
                    // Only the first cached consider list for this block and category is checked.
                    // The default material is the first material in that list.
                    var consideredMaterial = DataModel.Instance.ConsiderListCache.GetByApplicationCategory(configurationBlock.Id, ap.Id).FirstOrDefault();
                    if (consideredMaterial != null)
                    {
                        // When that list exists but has no materials, the list is still set in the
                        // out parameter while the method returns false.
                        considerList = consideredMaterial.Entity;
                        if (considerList != null)
                        {
                            material = consideredMaterial.Entity.Materials.FirstOrDefault();
                            return material != null;
                        }
                    }
                }
            }
            // All other failure paths clear both out parameters.
            considerList = null;
            material = null;
            return false;
        }

        /// <summary>
        /// Get all available application category lists on an organization
        /// </summary>
        /// <param name="org">ILormeNix IOrganization (company) object</param>
        /// <exception cref="InvalidOperationException">Thrown when the is not setup, and therefore this method can not be used. All calling methods should verify that a costing configuration is setup before calling any API method.</exception>
        /// <returns>List of IConsiderList objects</returns>
        public IList<IConsiderList> GetAllConsiderLists(IOrganization org)
        {
            var block = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            var rawEntities = ConsiderListManagerBC.GetConsiderLists(block);
            EntityCollection<IConsiderList> convertedEntities = new EntityCollection<IConsiderList>(
                from e in rawEntities
                select e as IConsiderList);
            return convertedEntities;
        }

        /// <summary>
        /// Get all consider list models on an organization
        /// </summary>
        /// <param name="org">ILormeNix IOrganization (company) object</param>
        /// <returns>The consider list models of the organization's costing configuration, or none if it is not setup</returns>
        public IEnumerable<ConsiderListModel> GetAllConsiderListModels(IOrganization org)
        {
            var block = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            // With no costing configuration block this gives an empty sequence, so callers need no
            // null check.
            return block == null ? Enumerable.Empty<ConsiderListModel>() : DataModel.Instance.ConsiderListCache.GetByBlock(block.Id);
        }

        /// <summary>
        /// Get all available application category lists on an organization with at least 1 material
        /// </summary>
        /// <param name="org">ILormeNix IOrganization (company) object</param>
        /// <exception cref="InvalidOperationException">Thrown when the costing configuration is not setup, and therefore this method can not be used. All calling methods should verify that a costing configuration is setup before calling any API method.</exception>
        /// <returns>List of IConsiderList objects with more than 1 material</returns>
        public IList<IConsiderList> GetConsiderLists(IOrganization org)
        {
            var allLists = GetAllConsiderLists(org);
            return
                new EntityCollection<IConsiderList>(
                    allLists.Where(c => (c as ConsiderList).ConsiderMaterialsCollection.Count > 0));
        }

        /// <summary>
        /// Get the consider list.
        /// </summary>
        /// <param name="materialListsID">Consider List Id</param>
        /// <param name="application">The Application category for the consider list.</param>
        /// <returns>The consider list that contains the id. If the list is not found, then it returns the 
        /// default consider list. If we can't find that, then the first one.</returns>
        [Obsolete("Replaced by: IConsiderList GetConsiderList(Guid materialListsID, IApplicationCategory application, bool returnNullWhenIdNotFound)", true)]
        public IConsiderList GetConsiderList(Guid materialListsID, IApplicationCategory application)
        {
            // The obsolete overload keeps the old fallback behaviour by passing false for
            // returnNullWhenIdNotFound.
            return GetConsiderList(materialListsID, application, (IOrganization)null, false);
        }

        /// <summary>
        /// Get the consider list.
        /// </summary>
        /// <param name="materialListsID">Consider List Id</param>
        /// <param name="application">The Application category for the consider list.</param>
        /// <param name="returnNullWhenIdNotFound"></param>
        /// <returns>The consider list that contains the id. If the list is not found and returnNullWhenIdNotFound is false, 
        /// then it returns the default consider list. If we can't find that and still returnNullWhenIdNotFound is false, then the first one.</returns>
        public IConsiderList GetConsiderList(Guid materialListsID, IApplicationCategory application , bool returnNullWhenIdNotFound)
        {
            return GetConsiderList(materialListsID, application, null, returnNullWhenIdNotFound);
        }

        /// <summary>
        /// Find or guess a consider list for a material.
        /// </summary>
        /// <param name="material">The material we want to use.</param>
        /// <param name="applicationCategory">The application category that the consider list belongs to.</param>
        /// <param name="org">The org.</param>
        /// <returns>The default consider list that contains the material. If there is none, or the material
        /// is not in the default consider list, then the first consider list we find that contains the material. 
        /// If there is none of those, then the default consider list. If we can't find that, then the first one we find in the
        /// application category.</returns>
        public IConsiderList GetConsiderList(IMaterial material, IApplicationCategory applicationCategory , IOrganization org)
        {
            IList<IConsiderList> considerLists = GetConsiderLists(applicationCategory, org);
            // The default list wins only when it contains the material. Otherwise the first list
            // that contains the material is used.
            var defaultConsiderList = considerLists.FirstOrDefault(item => ((ConsiderList)item).IsDefault);
            if (defaultConsiderList != null && defaultConsiderList.Materials.Contains(material))
            {
                return defaultConsiderList;
            }

            IConsiderList containingAList = considerLists.FirstOrDefault(item => item.Materials.Contains(material));
            if (containingAList != null)
            {
                return containingAList;
            }

            // When no list contains the material, the default list is returned, then the first
            // list, then null if the category has no list with materials.
            return defaultConsiderList ?? considerLists.FirstOrDefault();
        }

        /// <summary>
        /// Get the consider list.
        /// </summary>
        /// <param name="considerListId">Consider List Id</param>
        /// <param name="applicationCategory">The Application category for the consider list.</param>
        /// <param name="org">The organization the consider list is on.</param>
        /// <returns>The consider list that matches the id. If not found, then the default list. If none found, then the first in that application category.</returns>
        [Obsolete("Replaced by: GetConsiderList(Guid considerListId, IApplicationCategory applicationCategory, IOrganization org, bool returnNullWhenIdNotFound)", true)]
        public IConsiderList GetConsiderList(Guid considerListId, IApplicationCategory applicationCategory , IOrganization org)
        {
            return GetConsiderList(considerListId, applicationCategory, org, false);
        }

        /// <summary>
        /// Get the consider list.
        /// </summary>
        /// <param name="considerListId">Consider List Id</param>
        /// <param name="applicationCategory">The Application category for the consider list.</param>
        /// <param name="org">The organization the consider list is on.</param>
        /// <param name="returnNullWhenIdNotFound"></param>
        /// <returns>The consider list that matches the id. If not found and returnNullWhenIdNotFound is false, then the default list. If none found,
        /// then the first in that application category. If not found and returnNullWhenIdNotFound is true, then returns null</returns>
        public IConsiderList GetConsiderList(Guid considerListId, IApplicationCategory applicationCategory , IOrganization org, bool returnNullWhenIdNotFound)
        {
            // Only lists with at least one material are searched, so an id that names an empty
            // list is treated as not found.
            IList<IConsiderList> lists = GetConsiderLists(applicationCategory, org);
            var list = lists.FirstOrDefault(item => item.Id.Equals(considerListId));
            // With returnNullWhenIdNotFound set, or with no lists at all, a missing id gives null.
            // Otherwise the default list is used, then the first list.
            if (list == null && lists.Count > 0 && !returnNullWhenIdNotFound)
            {
                list = lists.FirstOrDefault(item => ((ConsiderList)item).IsDefault);
                if (list == null)
                {
                    list = lists.FirstOrDefault();
                }
            }
            return list;
        }

        public bool IsConsiderListInApplicationCategory(IConsiderList considerList, IApplicationCategory appCat, IOrganization org)
        {
            var currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            // The checks run left to right, so any null argument or a missing block gives false
            // before the cache is queried.
            return currentBlock != null && considerList != null && appCat != null && DataModel.Instance.ConsiderListCache.IsConsiderListInApplicationCategory(currentBlock.Id, appCat.Id, considerList.Id);
        }

        public bool IsValidConsiderListMaterial(IMaterial material, IConsiderList considerList, IApplicationCategory appCat, IOrganization org)
        {
            var currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            return currentBlock != null && material != null && considerList != null && appCat != null && DataModel.Instance.ConsiderListCache.IsValidConsiderListMaterial(material.Id, currentBlock.Id, appCat.Id, considerList.Id);
        }

        public IList<IMaterial> GetMaterialsInConsiderLists(IOrganization org)
        {
            var currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            // The HashSet drops material keys that appear in more than one consider list, so each
            // material is loaded once.
            var matIds = new HashSet<MaterialKey>(DataModel.Instance.ConsiderListCache.GetMaterialIdsInConsiderLists(currentBlock.Id));
            IList<IMaterial> materials = new List<IMaterial>();
            foreach (var matId in matIds)
            {
                IMaterial material = LormeNix.MaterialManagement.V5Adapter.MaterialCategoryAD.GetMaterial(matId);
                // Keys that no longer resolve to a material are skipped, so the result can be
                // shorter than the key set.
                if (material != null)
                {
                    materials.Add(material);
                }
            }
            return materials;
        }

        /// <summary>
        /// Get the next size up in a consider list.
        /// </summary>
        /// <param name="materialList">The consider list.</param>
        /// <param name="currentMaterial">The current material to find a larger size for.</param>
        /// <param name="fixity">The fixity.</param>
        /// <returns>The material to use in the truss</returns>
        public IMaterial GetNextSize(IConsiderList materialList, IMaterial currentMaterial, IFixity fixity)
        {
            return ConsiderListManagerBC.GetNextSize(materialList, currentMaterial, fixity);
        }

        /// <summary>
        /// Get the next size up in a consider list.
        /// </summary>
        /// <param name="materialList">The consider list.</param>
        /// <param name="currentMaterial">The current material to find a larger size for.</param>
        /// <param name="fixity">The Fixity handle.</param>
        /// <returns>The material to use in the truss</returns>
        public IMaterial GetNextSize(IConsiderList materialList, IMaterial currentMaterial, Fixity fixity)
        {
            return ConsiderListManagerBC.GetNextSize(materialList, currentMaterial, fixity);
        }

        /// <summary>
        /// Get the next smaller size in a consider list.
        /// </summary>
        /// <param name="materialList">The consider list.</param>
        /// <param name="currentMaterial">The current material to find a smaller size for.</param>
        /// <param name="fixity">The fixity</param>
        /// <returns>The material to use in the truss</returns>
        public IMaterial GetPreviousSize(IConsiderList materialList, IMaterial currentMaterial, IFixity fixity)
        {
            return ConsiderListManagerBC.GetPreviousSize(materialList, currentMaterial, fixity);
        }

        #endregion

        #region Material Defaults Scheme methods

        /// <summary>
        /// Get the material default schemes.
        /// </summary>
        /// <param name="org">The organization we are working with.</param>
        /// <returns>The list of schemes.</returns>
        public IEnumerable<MaterialDefaultsSchemeModel> GetTrussLumberDefaultsSchemes(IOrganization org)
        {
            var currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            // The schemes are those cached under the costing configuration block of the
            // organization.
            return DataModel.Instance.MaterialDefaultsSchemeCache.GetByParent(currentBlock.Id);
        }

        /// <summary>
        /// Update the material defaults scheme based on the entity type group.
        /// </summary>
        /// <param name="group">The entity type group.</param>
        /// <param name="org">The organization.</param>
        /// <param name="scheme">The scheme we are updating.</param>
        /// <returns>True if the scheme was updated, false if unable to update the scheme.</returns>
        public bool UpdateMaterialDefaultsScheme(EntityTypeGroup group, IOrganization org, MaterialDefaultsScheme scheme)
        {
            //Get the trusslumber defaults for the scheme
            var trussLumberDefaultsList = scheme.TrussLumberDefaults;
            // Keyed by the current entity type Id. The values of this table become the scheme's
            // defaults at the end of this method.
            var trussDefaultsLookuptable = new Dictionary<Guid, TrussLumberDefaults>();
            var manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            //Find the current entity types for each entity in our scheme.
            //Doing this is inefficient, but equally inefficient is doing a massively larger query to get the entire current list of entity types.
            foreach (var trussLumberDefault in trussLumberDefaultsList)
            {
                // A default whose type has no current Id is never put in the table, so it is
                // dropped from the scheme when the table is written back.
                var currentId = manager.FindCurrentEntityTypeID(trussLumberDefault.TrussTypeId);
                //Was a current id found?
                if (currentId != Guid.Empty)
                {
                    trussLumberDefault.TrussTypeId = currentId;
                    // When two old type Ids map to the same current Id, the later default replaces
                    // the earlier one.
                    trussDefaultsLookuptable[currentId] = trussLumberDefault;
                }
            }
            //Iterate over sub groups and only process the subGroups we understand.
            foreach (var subGroup in group.SubGroups.Where(sg => IsSupportedSubGroup(sg)))
            {
                var trussDefaultsAndEntityTypeMemberOptionPairs =
                    new List<Tuple<TrussLumberDefaults, IEnumerable<EntityTypeMemberOption>, IEnumerable<MemberLumberSetting>>>();
                //key is the entity type member, value is a lookup table that keeps track of the material counts since we are trying to do 
                //a majority rules process.
                var majorityRulesEntityTypeMemberMappingDetection = new Dictionary<EntityTypeMember,
                    Dictionary<Guid, Tuple<MemberLumberSetting, BoxedValue<int>>>>();
                foreach (var entityType in subGroup.EntityTypes)
                {
                    TrussLumberDefaults currentTrussDefault;
                    //Is it an entity type we are supposed to update.
                    if (trussDefaultsLookuptable.TryGetValue(entityType.ID, out currentTrussDefault))
                    {
                        //Create a lookup table of the entity type member and the entity type member option to 
                        //future quickly check if the entity type has a database wide valid default and if it does, get it.
                        var existingMemberLumberSettings = new Dictionary<EntityTypeMember, MemberLumberSetting>();
                        foreach (var memberLumberSettingOption in currentTrussDefault.MemberLumberSettings)
                        {
                            // If two settings share a member, the later one is used.
                            existingMemberLumberSettings[memberLumberSettingOption.EntityTypeMember] = memberLumberSettingOption;
                        }
                        //We need to update the truss lumber default, mles and entity type options.
                        var updatedMemberLumberSettings = new List<MemberLumberSetting>();
                        //Create a lookup table of the entity type member and the entity type member options that 
                        //are listed on the database, but not on the default settings.
                        var mlsToCreate = new Dictionary<EntityTypeMember, EntityTypeMemberOption>();
                        var tmlesToCreate = new Dictionary<EntityTypeMember, MemberLumberSetting>();
                        //Iterate over all visible entity type member options.
                        foreach (var option in entityType.MemberOptions.Where(option => option.Visible))
                        {
                            MemberLumberSetting mls;
                            //Do we have valid defaults already in the database?
                            if (!existingMemberLumberSettings.TryGetValue(option.Type, out mls))
                            {
                                //No current valid defaults. Just use whatever is in here.
                                mlsToCreate[option.Type] = option;
                                continue;
                            }
                            //Link the default entity type member option to the entity type member option
                            mls.EntityTypeMemberOption = option;
                            //If we don't have a default material (or consider list) and we don't have a consider list, then
                            //we should not use the default settings from the database. Use whatever is in here.
                            if (mls.DefaultMaterial == MaterialApi.NullMaterial || !IsValidConsiderList(mls.ConsiderList))
                            {
                                tmlesToCreate[option.Type] = mls;
                                continue;
                            }
                            Dictionary<Guid, Tuple<MemberLumberSetting, BoxedValue<int>>> innerMaterialCount;
                            //Use majority rules. If most of the truss will get the same default material, we will use that. 
                            //even if other trusses are mapping to different entity type member options. Later we
                            //will go through the update list and set the mappings for the trusses that preferred a different entity type member option.
                            if (!majorityRulesEntityTypeMemberMappingDetection.TryGetValue(option.Type, out innerMaterialCount))
                            {
                                innerMaterialCount = new Dictionary<Guid, Tuple<MemberLumberSetting, BoxedValue<int>>>();
                                majorityRulesEntityTypeMemberMappingDetection.Add(option.Type, innerMaterialCount);
                            }
                            Tuple<MemberLumberSetting, BoxedValue<int>> currentCount;
                            if (!innerMaterialCount.TryGetValue(mls.DefaultMaterial.Id, out currentCount))
                            {
                                currentCount = new Tuple<MemberLumberSetting, BoxedValue<int>>(mls, new BoxedValue<int>());
                                innerMaterialCount.Add(mls.DefaultMaterial.Id, currentCount);
                            }
                            // Each valid setting adds one vote for its default material on this
                            // member. Example: three types using material A and two using material
                            // B give A 3 votes and B 2.
                            ++currentCount.Item2.Value;
                            updatedMemberLumberSettings.Add(mls);
                        }
                        //This will ensure a default is generated for everything a user would expect to see.
                        currentTrussDefault.MemberLumberSettings = updatedMemberLumberSettings;
                        // A type is queued for correction only when it has something to create or
                        // fill in.
                        if (mlsToCreate.Any() || tmlesToCreate.Any())
                        {
                            trussDefaultsAndEntityTypeMemberOptionPairs.Add(new Tuple<TrussLumberDefaults, IEnumerable<EntityTypeMemberOption>, IEnumerable<MemberLumberSetting>>(currentTrussDefault,
                                mlsToCreate.Values, tmlesToCreate.Values));
                        }
                    }
                    else
                    {
                        //Did not find it, create something "valid" here.
                        currentTrussDefault = new TrussLumberDefaults(entityType.ID,
                            new List<MemberLumberSetting>());
                        // The new default starts with no settings, so every visible option of the
                        // type gets a newly created setting below.
                        trussDefaultsLookuptable.Add(entityType.ID, currentTrussDefault);
                        trussDefaultsAndEntityTypeMemberOptionPairs.Add(new Tuple<TrussLumberDefaults,
                            IEnumerable<EntityTypeMemberOption>, IEnumerable<MemberLumberSetting>>(currentTrussDefault,
                                                entityType.MemberOptions.Where(option => option.Visible), Enumerable.Empty<MemberLumberSetting>()));
                    }
                }
                // Votes are resolved only when some type needs correcting. Otherwise existing
                // settings are left as they are.
                if (trussDefaultsAndEntityTypeMemberOptionPairs.Any())
                {
                    var majorityRulesResolution = new Dictionary<EntityTypeMember, MemberLumberSetting>();
                    //choose a default for each entity type member.
                    foreach (var kvp in majorityRulesEntityTypeMemberMappingDetection)
                    {
                        Tuple<MemberLumberSetting, BoxedValue<int>> selected = null;
                        //find to see what material has the most occurrences for this mapping.
                        foreach (var materialTuple in kvp.Value.Values)
                        {
                            // Strictly greater is required, so on a tie the material counted first
                            // is kept. Example: A 2 and B 2 keep whichever was added first.
                            if (selected == null || materialTuple.Item2.Value > selected.Item2.Value)
                            {
                                selected = materialTuple;
                            }
                        }
                        if(selected != null)
                        {
                            majorityRulesResolution.Add(kvp.Key , selected.Item1);
                        }
                    }
                    //Correct the trusses that are using a certain mapping
                    foreach (var pair in trussDefaultsAndEntityTypeMemberOptionPairs)
                    {
                        //Iterate over all of the existing memberlumber settings that we just pulled out of the database.
                        //We need to correct the entity type member mappings.
                        var currentTrussLumberDefault = pair.Item1;
                        foreach (var currentMemberLumberSetting in pair.Item3)
                        {
                            //Create a new default.
                            var defaultTrussMemberLumberSetting = currentMemberLumberSetting;
                            // The winning setting for a member overrides the per-type lookup, for
                            // every type in the sub group.
                            UpdateMemberLumberSetting(ref defaultTrussMemberLumberSetting, subGroup.Usage, currentTrussLumberDefault.TrussTypeId, currentMemberLumberSetting.EntityTypeMemberOption.Type, trussDefaultsLookuptable, majorityRulesResolution, org);
                            currentTrussLumberDefault.MemberLumberSettings.Add(defaultTrussMemberLumberSetting);
                        }

                        //Iterate over all of the entity type member options that could not be found in the list of existing member lumber settings.
                        foreach (var option in pair.Item2)
                        {
                            //Create defaults ... keep the default truss lumber default, but create your own member lumber settings.
                            MemberLumberSetting defaultSetting = null;
                            UpdateMemberLumberSetting(ref defaultSetting, subGroup.Usage, currentTrussLumberDefault.TrussTypeId, option.Type, trussDefaultsLookuptable, majorityRulesResolution, org);
                            // The option is linked after the setting is created, because
                            // UpdateMemberLumberSetting sets only the member, not the option.
                            defaultSetting.EntityTypeMemberOption = option;
                            currentTrussLumberDefault.MemberLumberSettings.Add(defaultSetting);
                        }
                    }
                }
            }
            // The scheme's defaults are replaced by the table. Defaults whose type has no current
            // Id are dropped here, and new types are added.
            scheme.TrussLumberDefaults = trussDefaultsLookuptable.Values.ToList();
            // True is returned on every path that completes.
            return true;
        }

        /// <summary>
        /// Update a member lumber setting.
        /// </summary>
        /// <param name="memberLumberSetting">The member lumber setting that is being updated.</param>
        /// <param name="usage">The entity usage.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="entityTypeMember">The entity type member.</param>
        /// <param name="defaultsLookupTable">the look up table to grab the truss lumber defaults from.</param>
        /// <param name="majorityRulesEntityTypeMemberMappings"></param>
        /// <param name="org">The org</param>
        private void UpdateMemberLumberSetting(ref MemberLumberSetting memberLumberSetting, EntityTypeUsageCategory usage, Guid entityId, EntityTypeMember entityTypeMember,
            Dictionary<Guid, TrussLumberDefaults> defaultsLookupTable, Dictionary<EntityTypeMember, MemberLumberSetting> majorityRulesEntityTypeMemberMappings, IOrganization org)
        {
            MemberLumberSetting defaultSetting;
            //If using majority rules, take that regardless if we need to create a new member lumber setting based on if it not present
            //or update the current member lumber setting.
            if (!majorityRulesEntityTypeMemberMappings.TryGetValue(entityTypeMember, out defaultSetting))
            {
                defaultSetting = GetDefaultMemberLumberSetting(defaultsLookupTable, usage, entityId, entityTypeMember);
            }
            if (defaultSetting != null)
            {
                if(memberLumberSetting == null)
                {
                    // A new setting copies fixity, consider list, material, orientation and
                    // application category from the source but takes the member being filled.
                    memberLumberSetting = new MemberLumberSetting(defaultSetting.ImmutableFixity, defaultSetting.ConsiderList, defaultSetting.DefaultMaterial, defaultSetting.Orientation,
                        entityTypeMember, defaultSetting.ApplicationCategory);
                    return;
                }
                // An existing setting keeps its own fixity and orientation. Only the material and
                // consider list are replaced.
                memberLumberSetting.DefaultMaterial = defaultSetting.DefaultMaterial;
                memberLumberSetting.ConsiderList = defaultSetting.ConsiderList;
                return;
            }
            ConsiderList cList = null;
            IMaterial material = null;
            var applicationCategory = GetApplicationCategory(entityTypeMember);
            if (applicationCategory != null)
            {
                // These lists hold at least one material each. The default list is preferred, then
                // the first list.
                var lists = Instance.GetConsiderLists(applicationCategory, org).OfType<ConsiderList>();
                if (lists != null)
                {
                    cList = lists.FirstOrDefault(item => item.IsDefault) ?? lists.FirstOrDefault();
                    if (cList != null)
                    {
                        material = cList.Materials.FirstOrDefault();
                    }
                }
            }
            // if no appropriate materials or consider lists found, supply the Null material and no consider list
            if (material == null)
            {
                // When no material is found, the null material is used, with no consider list
                // unless a list was found.
                material = MaterialApi.NullMaterial;
            }
            if (memberLumberSetting == null)
            {
                // A new fallback setting has empty fixity and flat orientation.
                memberLumberSetting = new MemberLumberSetting(Fixity.Empty, cList, material, OrientationOptionsEnum.Flat, entityTypeMember, applicationCategory);
                return;
            }
            memberLumberSetting.DefaultMaterial = material;
            memberLumberSetting.ConsiderList = cList;
        }

        /// <summary>
        /// Get the first valid default member lumber setting.
        /// </summary>
        /// <param name="lookupTable">The truss lumber default lookup table.</param>
        /// <param name="usage">The entity usage.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="member">The entity type member.</param>
        /// <returns>The default member lumber setting we should use.</returns>
        private MemberLumberSetting GetDefaultMemberLumberSetting(IDictionary<Guid, TrussLumberDefaults> lookupTable, EntityTypeUsageCategory usage, Guid entityId,
            EntityTypeMember member)
        {
            var ret = true;
            var originalEntityTypeMember = member;
            MemberLumberSetting currentMemberLumberSetting = null;
            var manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            // This walks up the member's parents until it finds a setting with a real material and
            // a usable consider list, or until the chain ends.
            while (ret)
            {
                EntityTypeMember parent = manager.GetDefaultMemberTypeForMember(usage, entityId, member);
                // A member that is its own parent ends the chain. The search then restarts once,
                // with the original member, on the usage's default truss type.
                if (parent == member) 
                {
                    // Could not find any more parents for the Entity type Member, so pass the currently selected entity type in
                    // If we started by trying to update the same type, default to top truss
                    Guid trussTypeId = manager.GetDefaultEntityTypeID(usage);
                    // When this type already is the usage's default type, there is no restart.
                    // This last lookup is returned, even if it is null or unusable.
                    if(trussTypeId != entityId)
                    {
                        return GetDefaultMemberLumberSetting(lookupTable, usage, trussTypeId, originalEntityTypeMember);
                    }
                    ret = false;
                }
                currentMemberLumberSetting = LookupMemberLumberSetting(lookupTable, entityId, parent);
                //The check on considerlist is not a waste. Specifically if we have someone using the recommended considerlists on a heavy set
                //of sizes from their sequoia.
                if(currentMemberLumberSetting != null && 
                    currentMemberLumberSetting.DefaultMaterial != MaterialApi.NullMaterial && 
                    IsValidConsiderList(currentMemberLumberSetting.ConsiderList))
                {
                    ret = false;
                }
                else
                {
                    member = parent;
                }
            }
            return currentMemberLumberSetting;
        }

        /// <summary>
        /// Lookup a member lumber seting.
        /// </summary>
        /// <param name="lookupTable">The lookup table.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="member">The entity type member.</param>
        /// <returns>The MemberLumberSetting</returns>
        private MemberLumberSetting LookupMemberLumberSetting(IDictionary<Guid, TrussLumberDefaults> lookupTable, Guid entityId, EntityTypeMember member)
        {
            TrussLumberDefaults lumberDefaults;
            if (lookupTable.TryGetValue(entityId, out lumberDefaults))
            {
                return lumberDefaults.MemberLumberSettings.FirstOrDefault(mls => mls.EntityTypeMember == member);
            }
            return null;
        }

        /// <summary>
        /// If a sub group is supported.
        /// </summary>
        /// <param name="subGroup">The sub group.</param>
        /// <returns>True if the sub group is supported, false if not.</returns>
        private bool IsSupportedSubGroup(EntityTypeSubGroup subGroup)
        {
            return subGroup.Usage == EntityTypeUsageCategory.Girder || subGroup.Usage == EntityTypeUsageCategory.Truss;
        }

        /// <summary>
        /// Get the consider lists that the truss lumber defaults depend on.
        /// </summary>
        /// <param name="defaultsList">The truss lumber defaults.</param>
        public IEnumerable<DependencyData> GetTrussLumberDefaultsDependencies(IList<TrussLumberDefaults> defaultsList)
        {
            if (defaultsList == null)
            {
                // A null input gives an empty array, not null.
                return new DependencyData[0];
            }
            var dependencies = new Dictionary<Guid, DependencyData>();
            foreach (var td in defaultsList)
            {
                foreach (var md in td.MemberLumberSettings)
                {
                    AddDependency(md, dependencies);    
                }
            }
            return dependencies.Values;
        }

        /// <summary>
        /// Look up the default material default scheme for the system.
        /// </summary>
        /// <param name="schemeSet">The schemes to search in.</param>
        /// <returns>The MaterialDefaultsScheme, or the default one.</returns>
        public MaterialDefaultsSchemeModel GetDefaultMaterialDefaultsScheme(IEnumerable<MaterialDefaultsSchemeModel> schemeSet)
        {
            // Empty input gives null. With no valid default scheme, the first scheme is returned.
            if (!schemeSet.Any())
            {
                return null;
            }
            foreach (var scheme in schemeSet)
            {
                if (IsDefaultMaterialDefaultsScheme(scheme))
                {
                    return scheme;
                }
            }
            return schemeSet.First();
        }

        /// <summary>
        /// Look up the default material default scheme for the system.
        /// </summary>
        /// <param name="org">The org to search on.</param>
        /// <returns>The MaterialDefaultsScheme, or the default one.</returns>
        public MaterialDefaultsScheme GetDefaultMaterialDefaultsScheme(IOrganization org)
        {
            var schemeSet = GetTrussLumberDefaultsSchemes(org);
            // Unlike the overload above, this one returns null when no scheme is a valid default.
            // It does not fall back to the first scheme.
            if (!schemeSet.Any())
            {
                return null;
            }
            foreach (var scheme in schemeSet)
            {
                if (IsDefaultMaterialDefaultsScheme(scheme))
                {
                    return scheme.Entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the material defaults scheme from the scheme set.
        /// </summary>
        /// <param name="schemeSet">The scheme set to search on.</param>
        /// <returns>The IList of material defaults, or null if none.</returns>
        public IList<TrussLumberDefaults> GetDefaultTrussLumberDefaults(IEnumerable<MaterialDefaultsSchemeModel> schemeSet)
        {
            MaterialDefaultsSchemeModel defaultSet = GetDefaultMaterialDefaultsScheme(schemeSet);
            if (defaultSet != null)
            {
                return GetTrussLumberDefaultsFromScheme(defaultSet);
            }
            return null;
        }

        /// <summary>
        /// Get the default truss lumber default settings.
        /// </summary>
        /// <param name="org">The org to search on.</param>
        /// <returns>The list of default defaults ;-)</returns>
        public IList<TrussLumberDefaults> GetDefaultTrussLumberDefaults(IOrganization org)
        {
            var currentBlock = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            var schemeSet = DataModel.Instance.MaterialDefaultsSchemeCache.GetByParent(currentBlock.Id);
            return GetDefaultTrussLumberDefaults(schemeSet);
        }

        /// <summary>
        /// Get the default truss lumber default settings.
        /// </summary>
        /// <returns>The list of default defaults ;-)</returns>
        public IList<TrussLumberDefaults> GetDefaultTrussLumberDefaults()
        {
            return GetDefaultTrussLumberDefaults((IOrganization)null);
        }

        /// <summary>
        /// Is the scheme valid and a default scheme.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        /// <returns>True if valid and default. Otherwise false.</returns>
        public bool IsDefaultMaterialDefaultsScheme(MaterialDefaultsSchemeModel scheme)
        {
            // The scheme must be valid as well as flagged as default, so an invalid scheme that is
            // flagged default is ignored.
            return scheme != null && scheme.IsValid && scheme.IsDefault;
        }

        /// <summary>
        /// Set the default material default scheme.
        /// Does nothing if the scheme is not valid.
        /// </summary>
        /// <param name="scheme">The material default scheme.</param>
        /// <param name="isDefault">true if it should be the default, false otherwise.</param>
        public void SetDefaultMaterialDefaultsScheme(MaterialDefaultsSchemeModel scheme, bool isDefault)
        {
            // The flag is set only for a valid scheme. Other schemes are left as they are.
            if (scheme != null && scheme.IsValid)
            {
                scheme.Handle.IsDefault = isDefault;
            }
        }

        /// <summary>
        /// Get the TrussLumberDefaults from the material defaults scheme.
        /// Does nothing if it is not a valid scheme.
        /// </summary>
        /// <param name="scheme"></param>
        /// <returns>The TrussLumberDefaults list. Null if the scheme is not valid.</returns>
        public IList<TrussLumberDefaults> GetTrussLumberDefaultsFromScheme(MaterialDefaultsSchemeModel scheme)
        {
            if (scheme != null && scheme.IsValid && scheme.Entity != null)
            {
                return scheme.Entity.TrussLumberDefaults;
            }
            return null;
        }

        /// <summary>
        /// Get the Application category based on the entity type member.
        /// </summary>
        /// <param name="entityTypeMember">The entity type member.</param>
        /// <returns>The application category associated to fill the specified entity type member.</returns>
        private IApplicationCategory GetApplicationCategory(EntityTypeMember entityTypeMember)
        {
            // FloorChordRight and FloorChordLeft map to floor trusses, All to wall panels and Webs
            // to the web template. Every other member maps to roof trusses.
            switch (entityTypeMember)
            {
                case EntityTypeMember.FloorChordRight:
                case EntityTypeMember.FloorChordLeft:
                    return GetApplicationCategory(ApplicationCategoryEnum.FloorTrusses);
                case EntityTypeMember.All:
                    return GetApplicationCategory(ApplicationCategoryEnum.WoodWallPanels);
                case EntityTypeMember.Webs:
                    return GetApplicationCategory(ApplicationCategoryEnum.MTSWebTemplate);
                default:
                    return GetApplicationCategory(ApplicationCategoryEnum.RoofTrusses);
            }
        }

        /// <summary>
        /// Add a dependency to our dependencies if it does not already exist.
        /// </summary>
        /// <param name="memberLumberSetting">The member lumber setting.</param>
        /// <param name="dependencies">The dependencies.</param>
        private void AddDependency(MemberLumberSetting memberLumberSetting, Dictionary<Guid, DependencyData> dependencies)
        {
            // Settings with no consider list are skipped, and each consider list Id is recorded
            // only once.
            if (memberLumberSetting.ConsiderListsId != Guid.Empty && !dependencies.ContainsKey(memberLumberSetting.ConsiderListsId))
            {
                var dependencyData = new DependencyData() { DepType = DependencyType.MaterialList, Id = memberLumberSetting.ConsiderListsId };
                dependencies.Add(memberLumberSetting.ConsiderListsId, dependencyData);
            }
        }

        /// <summary>
        /// If the consider list is valid.
        /// </summary>
        /// <param name="considerList">The consider list.</param>
        /// <returns>True if valid. False if not.</returns>
        private bool IsValidConsiderList(IConsiderList considerList)
        {
            // Null counts as invalid, as does a list whose only material is the null material. An
            // empty list counts as valid, because its count is 0.
            return considerList != null && (considerList.Materials.Count() != 1 || considerList.Materials.First() != MaterialApi.NullMaterial);
        }

        /// <summary>
        /// Update the defaults so that the ids are the latest by looking up the latest entity type options.
        /// </summary>
        /// <param name="trussLumberDefaultsList">The defaults to update.</param>
        public void UpdateMemberLumberSettings(IList<TrussLumberDefaults> trussLumberDefaultsList)
        {
            var manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            foreach (var td in trussLumberDefaultsList)
            {
                // The loop runs backwards so that RemoveAt does not shift settings that have not
                // been visited yet.
                for (int i = td.MemberLumberSettings.Count - 1; i >= 0; --i)
                {
                    var mls = td.MemberLumberSettings[i];
                    // Settings already linked to an option are left as they are. Only unlinked
                    // ones are matched, by member type, against the type's current options.
                    if (mls.EntityTypeMemberOption == null)
                    {
                        var foundIt = false;
                        var et = manager.GetEntityType(td.TrussTypeId);
                        if (et != null && et.MemberOptions != null)
                        {
                            foreach (var option in et.MemberOptions)
                            {
                                if (option.Type == mls.EntityTypeMember)
                                {
                                    mls.EntityTypeMemberOption = option;
                                    foundIt = true;
                                    break;
                                }    
                            }
                        }
                        //We could not find this option, remove this. This could happen when we no longer support the option
                        //or when we delete the entity.
                        if (!foundIt)
                        {
                            td.MemberLumberSettings.RemoveAt(i);
                        }
                    }
                }
            }
        }

        public bool AreTrussLumberDefaultsListsEqual(IList<TrussLumberDefaults> defaultList1, IList<TrussLumberDefaults> defaultList2)
        {
            if (defaultList1 == null && defaultList2 == null)
            {
                return true;
            }
            // Lists of different sizes are unequal.
            if (defaultList1 == null || defaultList2 == null || defaultList1.Count != defaultList2.Count)
            {
                return false;
            }
            foreach(var defaults1 in defaultList1)
            {
                // Entries are matched by TrussTypeId, so the order of the lists does not matter.
                var defaults2 = defaultList2.FirstOrDefault(defaults => defaults.TrussTypeId == defaults1.TrussTypeId);
                if(defaults2 == null || !defaults1.Equals(defaults2))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion MaterialDefaultsScheme

        #region Obsolete methods.

        public IConsiderList GetConsiderListFromV2ID(string v2Id, IApplicationCategory applicationCategory, IOrganization org)
        {
            var id = MaterialApi.Instance.GetConsiderListsIDByInventoryID(v2Id, applicationCategory, org);
            // A stored list found by its inventory id wins. Otherwise the default list is used,
            // then the first list with materials, then the first list.
            if (id != null)
            {
                return MaterialApi.Instance.GetConsiderList(id.Value);
            }
            IList<IConsiderList> lists = GetConsiderLists(applicationCategory, org);
            // find the props file specified default
            var list = lists.FirstOrDefault(p => ((ConsiderList)p).IsDefault);
            if (list == null)
            {
                // no default, give first list that has materials
                list = lists.FirstOrDefault(p => ((ConsiderList)p).ConsiderMaterialsCollection.Count > 0);
                if (list == null)
                {
                    // no lists with materials in them, give first that list
                    list = lists.FirstOrDefault();
                }
            }
            return list;
        }

        /// <summary>
        /// Get the application category for a member of an entity type.
        /// </summary>
        /// <param name="entityTypesID"></param>
        /// <param name="mbrType"></param>
        /// <returns>The application category.</returns>
        public IApplicationCategory GetApplicationCategory(Guid entityTypesID, EntityTypeMember mbrType)
        {
            IApplicationCategory ap = null;
            Guid? appCatId = EntityMemberApplicationCategorySelector.Instance.GetApplicationCategoriesID(entityTypesID, mbrType);
            if (appCatId != null)
            {
                ap = GetApplicationCategory(appCatId.Value);
            }
            return ap;
        }

        /// <summary>
        /// Get the application category id for the v2 enum.
        /// </summary>
        /// <param name="appCatEnum">The v2 enum for the app cat.</param>
        /// <returns></returns>
        public Guid GetApplicationCategoryId(ApplicationCategoryEnum appCatEnum)
        {
            return ApplicationCategoryManagerBC.GetApplicationCategoryId(appCatEnum);
        }

        #endregion Obsolete methods.

        /// <summary>
        /// Invalidate the MaterialsAPI
        /// </summary>
        public void Invalidate()
        {
        }
    }
}
        #endregion
