using System;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of user defined materials.
    /// </summary>
    public static class UserDefinedMaterialManagerBC
    {
        /// <summary>
        /// The stored user defined material of the class type that the metadata describes: the
        /// same name and width; null when there is none.
        /// </summary>
        internal static IMaterial FindByMetadata(UserDefinedMaterialMetadata metadata, MaterialClassType matClassType)
        {
            if (metadata == null)
                return null;
            float tolerance = ConstantTable.SizeTolerance;
            foreach (var category in DataModel.Instance.MaterialCategoryCache.Where(m => m.IsValid).Select(m => m.Entity))
            {
                foreach (IMaterial material in category.Materials)
                {
                    if (material.MaterialClassType != matClassType || !string.Equals(material.OriginalName, metadata.Name, StringComparison.Ordinal))
                        continue;
                    var sized = material as IHasWidth;
                    if (sized == null || Math.Abs(sized.Width - metadata.Width) <= tolerance)
                        return material;
                }
            }
            return null;
        }
    }
}
