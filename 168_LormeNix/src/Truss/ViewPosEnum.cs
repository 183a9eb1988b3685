using System;
using LormeNix.ModeledTruss;

namespace LormeNix.Truss
{
    /// <summary>
    /// Defines the view position for the truss in the truss to wall connection problem.
    /// </summary>
    [Serializable]
    public enum ViewPosEnum
    {
        /// <summary>
        /// VIEW_BOTH_POS is 0 and thus the default position; VIEW_NO_TRUSS_TO_WALL is last.
        /// </summary>
        VIEW_BOTH_POS,
        VIEW_FRONT_POS,
        VIEW_BACK_POS,
        VIEW_TOP_POS,
        VIEW_NO_TRUSS_TO_WALL
    };
}
