using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The per-wall plate settings part 204's wood wall reads beside the splice offsets: whether
    /// the wall splices its plate rows itself, and in which rows (none, top or bottom) it frames a
    /// wall header. A new wall splices its plates and frames no wall header.
    /// </summary>
    public sealed partial class PerWallPlateProperties
    {
        public PerWallPlateProperties(float minAdjacentSpliceOffset, float minTopAndBottomSpliceOffset, bool autoSplice, WallHeaderPlacement createWallHeaderPlacement)
            : this(minAdjacentSpliceOffset, minTopAndBottomSpliceOffset)
        {
            AutoSplice = autoSplice;
            CreateWallHeaderPlacement = createWallHeaderPlacement;
        }

        /// <summary>True when the wall breaks its plate rows at their splices itself (WoodWall.BreakPlates).</summary>
        public bool AutoSplice { get; } = true;

        /// <summary>The plate rows that take a wall header, trimmed at the wall's outer studs (none on a new wall).</summary>
        public WallHeaderPlacement CreateWallHeaderPlacement { get; } = WallHeaderPlacement.None;
    }
}
