using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.Materials.API;
using System;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Exposed to keep the old public API working
    /// </summary>
    public static class MaterialsExporterCache
    {
        /// <summary>
        /// Exposed for old public API - calls into new, hidden API
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="flag"></param>
        public static void AddChangesToCache(Guid orgId, UpdatedMaterialsSectionFlags flag)
        {
            // Calls are passed straight through to the Materials.API implementation under the same
            // name; the global alias picks that type and not this class.
            global::LormeNix.Materials.API.MaterialsExporterCache.AddChangesToCache(orgId, flag);
        }
        /// <summary>
        /// Exposed for old public API - calls into new, hidden API
        /// </summary>
        /// <param name="displayFailures"></param>
        public static void RunMirror(bool displayFailures = false)
        {
            // The default of false is kept the same as on the inner call.
            global::LormeNix.Materials.API.MaterialsExporterCache.RunMirror(displayFailures);
        }
    }
}
