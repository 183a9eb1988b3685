using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers
{
    /// <summary>
    /// The manager controller of the part codes a facility (or, with no facility, every
    /// facility) gives materials, per stock length and usage.
    /// </summary>
    public static class FacilityPartCodeManagerBC
    {
        public static IEnumerable<IFacilityPartCode> GetAllPartCodes(Guid? facilityId)
        {
            return DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(facilityId).Select(m => m.Entity).ToList();
        }

        /// <summary>
        /// The part code of the material at the stock length and usage, falling back as the part
        /// code cache does (the facility's default, the length's fallback usage); null when none.
        /// </summary>
        public static IFacilityPartCode GetPartCodeForMaterial(Guid? facilityId, Guid materialId, float stockLength, Usage lengthUsage, Usage fallBackUsage)
        {
            var model = DataModel.Instance.FacilityPartCodeCache.GetPartCodeForMaterial(facilityId, materialId, stockLength, lengthUsage, fallBackUsage);
            return model == null ? null : model.Entity;
        }

        public static void Insert(FacilityPartCode partCode)
        {
            DataModel.Instance.FacilityPartCodeCache.Insert(partCode);
        }

        public static void Update(FacilityPartCode partCode)
        {
            DataModel.Instance.FacilityPartCodeCache.Update(partCode);
        }

        public static void Delete(FacilityPartCode partCode)
        {
            DataModel.Instance.FacilityPartCodeCache.Delete(partCode);
        }
    }
}
