using System.Collections.Generic;

using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall as its components, managers and reports see it (part 204's <c>WoodWall</c>):
    /// its origin, regions and panel kind, nailing lines, and the automatic blocking, sheathing and
    /// cavity filler it keeps up to date.
    /// </summary>
    public interface IWoodWall : IWall
    {
        Point3D Origin { get; }

        WoodWallMaterialProperties Materials { get; }

        Region2DCollection WallRegions { get; }

        bool IsWallPanel { get; }

        bool IsFloorPanel { get; }

        NailingLineCollection GetNailingLines();

        NailingLineCollection GetCombinedNailingLines();

        void UpdateWallCavityFiller();

        IEnumerable<IList<IWoodWallMember>> GetUniqueHeightBlockGroups();

        float GetBlockDimHeight(IWoodWallMember block, float atX, WallAutoDimensionProperties dimProps);

        void UpdateAutomaticBlocking(out bool needRefab);

        void UpdateSeamBlocking(out bool needRefab);

        ISheetZone UpdateAutoSheathing(out bool needRefab, bool formWallEnd);
    }
}
