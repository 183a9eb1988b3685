using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Singleton facade for reading and writing plant part codes; reached through Instance only,
    /// because the constructor is private.
    /// </summary>
    public class PartCodeAPI
    {
        #region Fields

        private static readonly PartCodeAPI _instance = new PartCodeAPI();
        private readonly MaterialApi _materialApi;

        #endregion

        #region Constructor

        private PartCodeAPI()
        {
            _materialApi = MaterialApi.Instance;
        }

        #endregion

        #region Properties

        internal static PartCodeAPI Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets part codes for a facility
        /// </summary>
        /// <param name="facilityId">The Id of the facility. Can be null. In that case method will return all FacilityPartCodes available in DataModel.</param>
        /// <returns>An IEnumerable of FacilityPartCodes.</returns>
        public IEnumerable<IFacilityPartCode> GetAllPartCodesForFacility(Guid? facilityId)
        {
            return FacilityPartCodeManagerBC.GetAllPartCodes(facilityId);
        }

        /// <summary>
        /// Get part codes for all materials included for the facility. If no part code is found, the <see cref="FacilityPartCode"/> is created with the default part code.
        /// </summary>
        /// <param name="materialIds">The Ids of the materials</param>
        /// <param name="facilityId">The Id of the facility. Can be null. In that case method will return all FacilityPartCodes available in DataModel.</param>
        /// <returns></returns>
        public IEnumerable<IFacilityPartCode> GetPartCodesForMaterials(IEnumerable<Guid> materialIds, Guid? facilityId)
        {
            // The materialIds list is searched once for each part code, so a large list of
            // materials should be passed as a set to keep the filter fast.
            IEnumerable<IFacilityPartCode> facilityPartCodes = FacilityPartCodeManagerBC.GetAllPartCodes(facilityId);

            // Select part codes only for the given materials: 
            return from fpc in facilityPartCodes
                   where materialIds.Contains(fpc.MaterialBlock.MaterialId)
                   select fpc;
        }


        /// <summary>
        /// Gets part codes for all materials included for the facility. Part codes with an empty text are skipped.
        /// </summary>
        /// <param name="materialIds">The Ids of the materials</param>
        /// <param name="facilityId">The Id of the facility. Can be null. In that case method will return all FacilityPartCodes available in DataModel.</param>
        /// <returns></returns>
        public IEnumerable<FacilityPartCodeModel> GetPartCodeModelsForMaterials(HashSet<Guid> materialIds, Guid? facilityId)
        {
            IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(facilityId);

            // Select part codes only for the given materials: 
            return facilityPartCodeModels.Where(p => !string.IsNullOrEmpty(p.PartCode.Text) && materialIds.Contains(p.MaterialKey.EntityID));
        }

        /// <summary>
        /// Gets the materials connected with the given part codes. This is the opposite of <see cref="GetPartCodesForMaterials"/>.
        /// NOTE! You are responsible of handling multiple materials with same part code!!!
        /// </summary>
        /// <param name="facilityId">The id of the facility or null if just generally the default part codes are wanted.</param>
        /// <param name="partCodes">The part codes to use for lookup</param>
        /// <returns>List of materials that has one of the given part codes with the given facility</returns>
        public IEnumerable<IFacilityPartCode> GetMaterialsForPartCodes(Guid? facilityId, IEnumerable<string> partCodes)
        {
            // The null check is made at once, before the lookup runs; the filter itself is
            // evaluated lazily.
            if (partCodes == null)
            {
                throw new ArgumentNullException("partCodes");
            }

            IEnumerable<IFacilityPartCode> facilityPartCodes = FacilityPartCodeManagerBC.GetAllPartCodes(facilityId);

            // Several materials may share the same text, so the result can hold more than one
            // entry per part code.
            return facilityPartCodes.Where(fpc => partCodes.Contains(fpc.PartCode.Text));
        }

        /// <summary>
        /// Gets the part code for the given material and facility. If not found, the default part code (with facility id = null) for that material
        /// </summary>
        /// <param name="facilityId">The id of the facility or null if just generally the default part code is wanted.</param>
        /// <param name="materialId">The material ID of the wanted part code</param>
        /// <param name="stockLength">If there's any issues with multiple part codes with same material but different stock length</param>
        /// <param name="lengthUsage">Same as <paramref name="stockLength"/></param>
        /// <param name="fallBackUsage">The fallback usage.</param>
        /// <returns>Part code for the given material and facility</returns>
        public IFacilityPartCode GetPartCodeForMaterial(Guid? facilityId, Guid materialId, float stockLength = 0.0f, Usage lengthUsage = Usage.None, Usage fallBackUsage = Usage.None)
        {
            return FacilityPartCodeManagerBC.GetPartCodeForMaterial(facilityId, materialId, stockLength, lengthUsage, fallBackUsage);
        }

        /// <summary>
        /// Set the part code for the given material and facility
        /// </summary>
        /// <param name="material">The material</param>
        /// <param name="partCode">The part code</param>
        /// <param name="facilityId">Can be null if we want to use this part code for all facilities</param>
        /// <param name="stockLength">Default is 0. Used for matching materials with given stock length. This parameter is only valid for Length Stock Materials.</param>
        /// <param name="lengthUsage">Default is 0. Same as <paramref name="stockLength"/></param>
        /// <param name="inventoryUnitId">Optionally provide the identifier of the new InventoryUnit being purchased.</param>
        public void SetPartCode(IMaterial material, string partCode, Guid? facilityId, float stockLength = 0.0f, Usage lengthUsage = Usage.None, Guid? inventoryUnitId = null)
        {
            if (material == null)
            {
                throw new ArgumentNullException("material");
            }

			// Stock length and usage only apply to length stock materials; for any other material,
			// values other than the defaults are rejected.
			if(!CostsAPI.Instance.IsStockLengthMaterial(material))
			{
				if(stockLength != 0.0f || lengthUsage != Usage.None)
				{
					throw new ArgumentException("Cannot apply stock length or usage to non-stocklength material. Use default stockLength and lengthUsage values.");
				}
			}

	        // A facility id that is given must belong to one of the organization's facilities;
	        // null stands for the default part code used by every facility.
	        if (facilityId != null && !ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetFacilities().Any(fac => fac.Id == facilityId))
	        {
		        throw new ArgumentException("There was no facility found with the given Id", "facilityId");
	        }
            // The lookup may fall back to the default part code of another facility or stock
            // length, so the match is checked below before the record is changed.
            FacilityPartCode fpc = FacilityPartCodeManagerBC.GetPartCodeForMaterial(facilityId, material.Id, stockLength, lengthUsage, Usage.None) as FacilityPartCode;

            Guid inventoryUnitIdValue = inventoryUnitId ?? Guid.Empty;

            // Update all FacilityPartCodes where material, part code and facility matches:
            if (fpc != null && fpc.FacilityId == facilityId && Math.Abs(fpc.MaterialBlock.StockLength - stockLength) <= ConstantTable.SizeTolerance)
            {
                // An empty or whitespace part code means remove the existing record.
                if (string.IsNullOrWhiteSpace(partCode))
                {
                    FacilityPartCodeManagerBC.Delete(fpc);
                }
                else if (fpc.PartCode.Text != partCode)
                {
                    fpc.PartCode = new FacilityPartCodeValue(partCode, inventoryUnitIdValue, false);
                    FacilityPartCodeManagerBC.Update(fpc);
                }
            }
            else
            {
                // With no matching record and an empty code, there is nothing to insert.
                if (!string.IsNullOrWhiteSpace(partCode))
                {
                    FacilityPartCodeManagerBC.Insert(new FacilityPartCode(material.Id, new FacilityPartCodeValue(partCode, inventoryUnitIdValue, false), stockLength, lengthUsage, facilityId));
                }
            }
			// The commit always runs, even when nothing was changed.
			DataModel.Instance.Commit();
        }

        /// <summary>
        /// Deletes the part code for the given material and facility
        /// </summary>
        /// <param name="materialId">The material ID we want to delete the part code for </param>
        /// <param name="facilityId">The id of the facility or null if just generally the default part code is wanted. Can be null if we want to use this part code for all facilities</param>
        /// <param name="stockLength">Default is 0. Used for matching materials with given stock length. This parameter is only valid for Length Stock Materials.</param>
        /// <param name="lengthUsage">Default is 0. Same as <paramref name="stockLength"/></param>
        public void DeletePartCode(Guid materialId, Guid? facilityId, float stockLength = 0.0f, Usage lengthUsage = Usage.None)
        {
            if (materialId == Guid.Empty)
            {
                throw new ArgumentException("materialId");
            }

            // The same facility check as in SetPartCode.
            if (facilityId != null && !ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetFacilities().Any(fac => fac.Id == facilityId))
            {
                throw new ArgumentException("There was no facility found with the given Id", "facilityId");
            }

            FacilityPartCode fpc = FacilityPartCodeManagerBC.GetPartCodeForMaterial(facilityId, materialId, stockLength, lengthUsage, Usage.None) as FacilityPartCode;

            // Only an exact facility and stock length match is deleted, so a fallback default
            // record found by the lookup is kept.
            if (fpc != null && fpc.FacilityId == facilityId && Math.Abs(fpc.MaterialBlock.StockLength - stockLength) <= ConstantTable.SizeTolerance)
            {
                FacilityPartCodeManagerBC.Delete(fpc);
                DataModel.Instance.Commit();
            }
        }

        /// <summary>
        /// Invalidates all the data in this API
        /// </summary>
        public void Invalidate()
        {
        }
        #endregion
    }
}
