/*
 * Contract for receiving the studs category SingleMaterialDisplayList through a single update
 * method.
 */
using Daldaren.Shared.DisplayProperties;

namespace EntityWoodWall.Interfaces
{
    public interface IHandleWoodWallStudsCategoryMaterialChange
    {
        void UpdateWoodWallStudsCategoryMaterialProperties(SingleMaterialDisplayList displayStudsCategory);
    }
}
