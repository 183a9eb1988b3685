/*
 * Contract for receiving updated WoodWallMaterialProperties through a single update method.
 */
using Daldaren.Shared.DisplayProperties;

namespace EntityWoodWall.Interfaces
{
    public interface IHandleWoodWallMaterialChange
    {
        void UpdateWoodWallMaterialProperties(WoodWallMaterialProperties updatedMaterialProps);
    }
}
