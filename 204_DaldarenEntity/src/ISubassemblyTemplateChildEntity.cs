/*
 * Creates child entities in a parent subassembly from start, end and shift x, the lowest y and the
 * combined regions.
 */
using Daldaren.Woodwall.Utilities;
using Daldaren.ConstructionXML.WallData;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateChildEntity
    {
        void CreateSubassemblyChildEntities(Subassembly parentSubassembly, float startX, float endX, float shiftX, float lowestY, Region2DCollection totalSubRegions);
    }
}
