using System.Collections.Generic;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class StructureCheckSettings
    {
        /// <summary>
        /// The longest length (internal units) at which a member of each material category can be
        /// shipped; a category with no entry has no limit.
        /// </summary>
        public Dictionary<MaterialCategory, float> MaxShippingLengths { get; } = new Dictionary<MaterialCategory, float>();

        /// <summary>
        /// A member passes unless its material's category has a limit and the length is over it.
        /// </summary>
        public bool PassesShippingLength(IMaterial material, MaterialEntityType materialType, float length)
        {
            float limit;
            return material == null || !MaxShippingLengths.TryGetValue(material.MaterialCategory, out limit) || length <= limit;
        }
    }
}
