using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// A default implementation of the <see cref="IConnectionDesignDataHelper"/> that is used when the product is being run without the suite.
    /// </summary>
    internal class DefaultConnectionDesignDataHelper : IConnectionDesignDataHelper
    {
        #region IConnectionDesignDataHelper Members

        /// <summary>
        /// This method supplies additional data used by connection designer, usually supplied by the suite.
        /// </summary>
        /// <param name="hangerId">The hanger's GUID that can be used to reference suite data.</param>
        /// <param name="inStock">Supplies if the hanger is in stock from the suite.</param>
        /// <param name="cost">Supplies the cost of the hanger item.</param>
        /// <param name="sell">Supplies the sell of the hanger item.</param>
        /// <returns>True if data for the hanger was found, false otherwise.</returns>
        public bool GetExtraHangerData(Guid hangerId, ref bool inStock, ref float cost, ref float sell)
        {
            // The ref arguments are left as the caller passed them, and false tells the caller no
            // hanger data was found.
            return false;
        }


        /// <summary>
        /// If the suite is not being used, this will always return true.
        /// </summary>
        /// <param name="materialID"></param>
        /// <returns></returns>
        public bool IsMaterialInStock(Guid materialID)
        {
            // Every material is reported in stock, so stock filtering never removes anything when
            // this helper is in use.
            return true;
        }

        /// <summary>
        /// If the suite is not being used, this will always return true.
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public bool IsMaterialInStock(IMaterial material)
        {
            return true;
        }

        public bool GetMaterialManufacturer(IMaterial material, ref string manufacturer)
        {
            // The manufacturer is cleared to empty, and false signals that none was found.
            manufacturer = string.Empty;
            return false;
        }

        public IEnumerable<IManufacturer> GetManufacturers()
        {
            return Enumerable.Empty<IManufacturer>();
        }

        /// <summary>
        /// If the suite is not being used, this will always return null
        /// </summary>
        /// <param name="considerListID"></param>
        /// <param name="appCat"></param>
        /// <param name="facilityId"></param>
        /// <returns></returns>
        public IConsiderList GetConsiderList(Guid considerListID, ApplicationCategoryEnum appCat, Guid facilityId)
        {
            return null;
        }

        /// <summary>
        /// If the suite is not being used, this will always return an empty list.
        /// </summary>
        /// <param name="appCat"></param>
        /// <param name="facilityId"></param>
        /// <returns></returns>
        public IEnumerable<IConsiderList> GetConsiderLists(ApplicationCategoryEnum appCat, Guid facilityId)
        {
            return Enumerable.Empty<IConsiderList>();
        }

        /// <summary>
        /// If the suite is not being used, this will always return an empty list.
        /// </summary>
        /// <param name="matType"></param>
        /// <returns></returns>
        public IEnumerable<IMaterial> GetMaterials(MATERIAL_TYPE matType)
        {
            return Enumerable.Empty<IMaterial>();
        }

        /// <summary>
        /// If the suite is not being used, this will always return true if material is null
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public bool IsNullOrNullMaterial(IMaterial material)
        {
            // Only a real null counts as a null material here.
            return material == null;
        }

        /// <summary>
        /// If the suite is not being used, this will always return an empty list.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IMaterial> GetConnectorMaterials()
        {
            // This goes through GetMaterials, which always returns an empty sequence here.
            return this.GetMaterials(MATERIAL_TYPE.MATTYPE_CONNECTOR);
        }

        /// <summary>
        /// This will always return null when the suite is not being used.
        /// </summary>
        /// <param name="appCatEnum"></param>
        /// <returns></returns>
        public IApplicationCategory GetApplicationCategory(ApplicationCategoryEnum appCatEnum)
        {
            return null;
        }

        /// <summary>
        /// GetLormeNixSettingsObject and the GetSettingsObject overloads always return null here,
        /// since T is constrained to a class.
        /// </summary>
        public T GetLormeNixSettingsObject<T>(Guid blobId) where T : class
        {
            return null;
        }

        public T GetSettingsObject<T>(Guid blobId) where T : class
        {
            return default(T);
        }

        public T GetSettingsObject<T>(Guid blobId, Guid facilityId) where T : class
        {
            return default(T);
        }

        /// <summary>
        /// The save methods do nothing, so settings saved while this helper is in use are lost.
        /// </summary>
        public void SaveSettingsObject<T>(Guid blobId, T blobData)
        {

        }

        public void SaveSettingsObject<T>(T blobData, Guid blobId, Guid facilityId)
        {

        }
        #endregion
    }
}
