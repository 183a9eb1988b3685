using System;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Material API methods.
    /// </summary>
    public class PlateMaterialApi
    {
        /// <summary>
        /// Finds the material.
        /// </summary>
        /// <param name="platesId">The plates id.</param>
        /// <returns></returns>      
        [Obsolete("Use FindMaterial(MaterialKey materialKey) instead.", false)]
        public static PlateHandle FindMaterial(Guid platesId)
        {
            var mk = MaterialApi.Instance.DataHandle.FindMaterialKey(platesId);
            // An id that does not resolve to a valid key returns null, as does a key whose
            // material is not a plate.
            if (mk.IsValid)
            {
                return MaterialApi.Definitions.FindMaterial(mk) as PlateHandle;
            }
            return null;
        }

        /// <summary>
        /// Finds the material.
        /// </summary>
        /// <param name="materialKey">The material key.</param>
        /// <returns></returns>      
        public static PlateHandle FindMaterial(Materials.Common.MaterialKey materialKey)
        {
            return MaterialApi.Definitions.FindMaterial(materialKey) as PlateHandle;
        }
    }
}
