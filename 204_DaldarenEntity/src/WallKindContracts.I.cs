using System.Collections.Generic;

namespace Daldaren.Entity
{
    // What part 204's components and structural helpers read of a wall through the wall's kind
    // contracts: the wood wall and the common wall hold each under the same name.
    public partial interface ISimpleWall
    {
        /// <summary>The wall's outline in its elevation, grown by the distance given.</summary>
        Daldaren.Geometry.PolygonN GetWallElevPolygon(float grow = 0f);

        /// <summary>True when the wall is locked: its components keep their members as they are.</summary>
        bool IsLocked { get; }
    }

    public partial interface IMergeableWall
    {
        /// <summary>The straight runs of the wall's top, in its own frame.</summary>
        System.Collections.ArrayList TopRakeSegments { get; }
    }

    public partial interface IWoodWallShared
    {
        /// <summary>The wall's components.</summary>
        IEnumerable<WoodWallComponentEntity> Components { get; }

        /// <summary>The regions of the wall's elevation where beams bear.</summary>
        List<Daldaren.Woodwall.Utilities.Region2D> BeamRegions { get; }

        /// <summary>The height of the wall's level, and the wall's frame in plan.</summary>
        float LevelHeight { get; }

        Daldaren.Geometry.PlanViewTransformer PlanViewTransformer { get; }

        /// <summary>The height of the wall's top as its settings give it, above the building's datum.</summary>
        float TopHeightFromPropsGlobal { get; }
    }
}
