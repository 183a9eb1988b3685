using LormeNix.EntityTypes;
using LormeNix.IntegrationInterface;

namespace LormeNix.WallDesignEngine
{
    /// <summary>
    /// Plugin contract for engines that analyse or design a wall and return a solution.
    /// </summary>
    public interface IWallDesignEngine
    {

        /// <summary>
        /// Callers are expected to check CanDesign first.
        /// </summary>
        LormeNix.ModeledWall.IWallDesignSolution DesignWall(LormeNix.ModeledWall.IModeledWall wall);

        /// <summary>
        /// CanDesign checks to see if the wall has all necessary properties filled out to analyze and design.
        /// </summary>
        bool CanDesign(LormeNix.ModeledWall.IModeledWall wall);

        /// <summary>
        /// CanAnalyze checks to see if the wall has all necessary properties filled out to analyze.
        /// </summary>
        bool CanAnalyze(LormeNix.ModeledWall.IModeledWall wall);

        /// <summary>
        /// Callers are expected to check CanAnalyze first.
        /// </summary>
        ModeledWall.IWallDesignSolution AnalyzeWall(LormeNix.ModeledWall.IModeledWall wall);

        /// <summary>
        /// Reports whether this engine can design groupings of the given type.
        /// </summary>
        bool CanDesignGrouping(ModeledWall.DesignGroupingType type);


    }
}
