/*
 * Declares the data access that connection design uses for hanger stock and prices, materials,
 * manufacturers, consider lists and application categories, and for loading and saving settings
 * objects keyed by a blob Guid, optionally per facility. The bool methods with ref parameters
 * write their results into the caller's variables, so C# requires those variables to be assigned
 * before the call.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConnectionDesignDataHelper
    {
        bool GetExtraHangerData(Guid hangerId, ref bool inStock, ref float cost, ref float sell);
        bool IsMaterialInStock(Guid materialID);
        bool IsMaterialInStock(IMaterial material);
        bool GetMaterialManufacturer(IMaterial material, ref string manufacturer);
        IEnumerable<IManufacturer> GetManufacturers();
        IConsiderList GetConsiderList(Guid considerListID, ApplicationCategoryEnum appCat, Guid facilityId);
        IEnumerable<IConsiderList> GetConsiderLists(ApplicationCategoryEnum appCat, Guid facilityId);
        IEnumerable<IMaterial> GetMaterials(MATERIAL_TYPE matType);
        bool IsNullOrNullMaterial(IMaterial material);
        IEnumerable<IMaterial> GetConnectorMaterials();

        T GetLormeNixSettingsObject<T>(Guid blobId) where T : class;
        T GetSettingsObject<T>(Guid blobId) where T : class;
        T GetSettingsObject<T>(Guid blobId, Guid facilityId) where T : class;
        void SaveSettingsObject<T>(Guid blobId, T blobData);
        /// <summary>
        /// Unlike the two-argument overload, this one takes the data first and the blob Guid after
        /// it.
        /// </summary>
        void SaveSettingsObject<T>(T blobData, Guid blobId, Guid facilityId);

        IApplicationCategory GetApplicationCategory(ApplicationCategoryEnum applicationCategoryEnum);
    }
}
