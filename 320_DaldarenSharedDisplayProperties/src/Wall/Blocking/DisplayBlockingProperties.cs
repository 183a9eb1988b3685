using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    /// <summary>
    /// A row of blocking's settings as the grid shows them (part 204's accessory and seam blocking
    /// give theirs as their component's display properties), within the wall they stand in: where
    /// the row lies, and across the wall, how far it stands from the wall's other face.
    /// </summary>
    [Serializable]
    public class DisplayBlockingProperties : DisplayPropertiesBase, IDisplayBlockingProperties
    {
        public DisplayBlockingProperties(IBlockingProperties properties, float wallThickness)
        {
            Properties = properties;
            WallThickness = wallThickness;
        }

        [Browsable(false)]
        public IBlockingProperties Properties { get; }

        /// <summary>The thickness of the wall the row stands in.</summary>
        [Browsable(false)]
        public float WallThickness { get; }

        public string Material => Properties?.BlockingMaterialSelector?.MaterialSelectionName ?? string.Empty;

        public float Height => Properties == null ? 0f : Properties.Height;

        public bool FaceIsPrimary => Properties != null && Properties.FaceIsPrimary;

        public float DistanceFromWallSide => Properties == null ? 0f : Properties.DistanceFromWallSide;

        /// <summary>How far the row's blocks stand from the wall's other face: the wall's thickness
        /// less the distance from the row's face and the blocks' depth (none when the wall gives
        /// no room).</summary>
        public float DistanceFromOtherWallSide
        {
            get
            {
                if (Properties == null)
                {
                    return 0f;
                }
                float depth = Properties.BlockingMaterialSelector?.SelectedInstanceMaterial?.ActualDepth ?? 0f;
                return Math.Max(0f, WallThickness - Properties.DistanceFromWallSide - depth);
            }
        }

        public bool LetIn => Properties != null && Properties.LetIn;

        public bool BlockingAtCrippleBays => Properties != null && Properties.BlockingAtCrippleBays;

        public BlockPlacement BlockPlacement => Properties == null ? default(BlockPlacement) : Properties.BlockPlacement;

        [Browsable(false)]
        public override string DisplayPropertyName => "Blocking";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => "Blocking Properties";
    }

    public static class BlockingPropertiesDisplayExtensions
    {
        /// <summary>The row's settings as the grid shows them, in a wall of the given thickness.</summary>
        public static DisplayBlockingProperties CreateDisplayProps(this IBlockingProperties properties, float wallThickness)
        {
            return new DisplayBlockingProperties(properties, wallThickness);
        }
    }
}
