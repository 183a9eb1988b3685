/*
 * Routes every connection-design data request through one helper chosen lazily on first use: the
 * built-in default helper when AlwaysUseDefaultDataHelper is set, otherwise the first helper found
 * by searching the root folder's matching assemblies, and the default one if none is found. The
 * choice is cached in a static field, so AlwaysUseDefaultDataHelper must be set before the first
 * call that reaches DataHelper. Material and hanger calls are forwarded as they are. Settings
 * reads and writes are skipped entirely when the default helper is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.ConnectionDesign.Data;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.ConnectionDesign.Data
{
    public static class SuiteApiHelper
    {
        #region Member Variables
        /// <summary>
        /// Null until DataHelper is first read; nothing in this class resets it, so every later
        /// call goes to the same instance.
        /// </summary>
        static IConnectionDesignDataHelper _dataHelper;

        /// <summary>
        /// Read only while _dataHelper is still null.
        /// </summary>
        static bool _alwaysUseDefaultDataHelper = false;
        #endregion

        #region Properties

        /// <summary>
        /// Gets a bool that determines if the data that a DataHelper is being used for is data that can be accessed from the LormeNix installation folder.
        /// Currently if the default data helper is being used, none of this data is accessible.
        /// </summary>
        internal static bool CanAccessSuiteSettings
        {
            // Reading DataHelper here resolves the helper if that has not happened yet, so this
            // check can itself trigger the assembly search.
            get { return !(DataHelper is DefaultConnectionDesignDataHelper); }
        }

        public static bool CanAccessMaterials
        {
            // Uses the same test as CanAccessSuiteSettings, so the two always agree.
            get { return !(DataHelper is DefaultConnectionDesignDataHelper); }
        }

        /// <summary>
        /// Get or sets if the default data helper should be used, as opposed to the one supplied by the suite.
        /// </summary>
        public static bool AlwaysUseDefaultDataHelper
        {
            get { return _alwaysUseDefaultDataHelper; }
            // Changing this after the helper has been resolved has no effect, because the cached
            // helper is returned from then on.
            set { _alwaysUseDefaultDataHelper = value; }
        }

        /// <summary>
        /// Returns the IConnectionDesignDataHelper that should be the one currently used.
        /// </summary>
        static IConnectionDesignDataHelper DataHelper
        {
            get
            {
                if (_dataHelper == null)
                {
                    if (AlwaysUseDefaultDataHelper)
                    {
                        _dataHelper = new DefaultConnectionDesignDataHelper();
                    }
                    else
                    {
                        // Only DLLs whose names match this pattern are searched; if several
                        // implementations are found, the first one returned is used.
                        var instances = TypeSearcher.GetInstancesFromRootFolder<IConnectionDesignDataHelper>(new string[] { "*ConnectionDesign*DataHelper*.dll" });
                        if (instances.Any())
                        {
                            _dataHelper = instances.First();
                        }
                        else
                        {
                            // Falling back here means a missing suite never leaves DataHelper
                            // null.
                            _dataHelper = new DefaultConnectionDesignDataHelper();
                        }
                    }
                }
                return _dataHelper;
            }
        }
        #endregion

        #region Public Functions
        public static bool GetExtraHangerData(Guid hangerId, ref bool inStock, ref float cost, ref float sell)
        {
            // Under the default helper this returns false and leaves inStock, cost and sell as the
            // caller passed them.
            return DataHelper.GetExtraHangerData(hangerId, ref inStock, ref cost, ref sell);
        }

        public static bool IsMaterialInStock(Guid materialID)
        {
            return DataHelper.IsMaterialInStock(materialID);
        }

        public static bool IsMaterialInStock(IMaterial material)
        {
            return DataHelper.IsMaterialInStock(material);
        }

        public static bool GetMaterialManufacturer(IMaterial material, ref string manufacturer)
        {
            // Under the default helper, manufacturer is set to an empty string and the result is
            // false.
            return DataHelper.GetMaterialManufacturer(material, ref manufacturer);
        }

        public static IEnumerable<IManufacturer> GetManufacturers()
        {
            return DataHelper.GetManufacturers();
        }

        public static IConsiderList GetConsiderList(Guid considerListID, ApplicationCategoryEnum appCat, Guid facilityId)
        {
            return DataHelper.GetConsiderList(considerListID, appCat, facilityId);
        }

        public static IEnumerable<IConsiderList> GetConsiderLists(ApplicationCategoryEnum appCat, Guid facilityId)
        {
            return DataHelper.GetConsiderLists(appCat, facilityId);
        }

        public static IEnumerable<IMaterial> GetMaterials(MATERIAL_TYPE matType)
        {
            return DataHelper.GetMaterials(matType);
        }

        public static bool IsNullOrNullMaterial(IMaterial material)
        {
            // Under the default helper this is true only for a null reference.
            return DataHelper.IsNullOrNullMaterial(material);
        }

        public static IEnumerable<IMaterial> GetConnectorMaterials()
        {
            // Under the default helper this resolves to GetMaterials for the connector type, which
            // is an empty sequence.
            return DataHelper.GetConnectorMaterials();
        }

        public static IApplicationCategory GetApplicationCategory(ApplicationCategoryEnum applicationCategoryEnum)
        {
            return DataHelper.GetApplicationCategory(applicationCategoryEnum);
        }

        internal static T GetLormeNixSettingsObject<T>(Guid blobId) where T : class
        {
            // When the default helper is in use the helper is not called at all, and the result is
            // null, because T is constrained to a class.
            if (CanAccessSuiteSettings)
            {
                return DataHelper.GetLormeNixSettingsObject<T>(blobId);
            }
            return default(T);
        }

        internal static T GetSettingsObject<T>(Guid blobId) where T : class
        {
            if (CanAccessSuiteSettings)
            {
                return DataHelper.GetSettingsObject<T>(blobId);
            }
            return default(T);
        }

        internal static T GetSettingsObject<T>(Guid blobId, Guid facilityId) where T : class
        {
            if (CanAccessSuiteSettings)
            {
                return DataHelper.GetSettingsObject<T>(blobId, facilityId);
            }
            return default(T);
        }

        internal static void SaveSettingsObject<T>(Guid blobId, T blobData)
        {
            // Without a suite helper the save is skipped silently, so callers get no error and
            // nothing is stored.
            if (CanAccessSuiteSettings)
            {
                DataHelper.SaveSettingsObject(blobId, blobData);
            }
        }

        internal static void SaveSettingsObject<T>(T blobData, Guid blobId, Guid facilityId)
        {
            if (CanAccessSuiteSettings)
            {
                DataHelper.SaveSettingsObject<T>(blobData, blobId, facilityId);
            }
        }
        #endregion
    }
}
