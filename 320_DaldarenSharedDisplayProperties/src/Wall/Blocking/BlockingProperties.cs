using System;
using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    /// <summary>The settings of a row of blocks between a wood wall's studs.</summary>
    public interface IBlockingProperties
    {
        NonDesignMaterialSelection BlockingMaterialSelector { get; }

        /// <summary>The height of the row's blocks above the wall's bottom.</summary>
        float Height { get; }

        /// <summary>Where the row lies across the wall: measured from the primary face (else from the
        /// secondary one), at the distance from that face; and whether its blocks are let into the
        /// studs.</summary>
        bool FaceIsPrimary { get; }

        float DistanceFromWallSide { get; }

        bool LetIn { get; }

        /// <summary>Whether the row also runs through the cripple bays above and below openings.</summary>
        bool BlockingAtCrippleBays { get; }

        /// <summary>Where the row's blocks sit on its line (its bottom, middle or top; a ply's inner or
        /// outer face), and where they sit across the wall.</summary>
        BlockingJustification ReferenceSide { get; }

        MemberJustification Justification { get; }

        /// <summary>The spacing of spaced blocks, and whether (and by how much) the blocks of
        /// neighbouring bays are staggered.</summary>
        float Spacing { get; }

        bool Staggered { get; }

        float StaggerDistance { get; }

        /// <summary>How the row places its blocks: in each stud bay, only the code's, at its spacing,
        /// both, or one block across the studs.</summary>
        BlockPlacement BlockPlacement { get; }

        /// <summary>The material the spaced blocks take where the code's blocks take the row's own.</summary>
        NonDesignMaterialSelection AlternateBlockingMaterialSelector { get; }

        /// <summary>Whether the row slopes: its end is at another height than its start
        /// (Height), EndHeight (the panel reports draw the row from one to the other).</summary>
        bool IsSloped { get; }

        float EndHeight { get; }
    }

    /// <summary>How a wood wall places its automatic rows of blocking.</summary>
    public enum AutomaticBlockingRowPlacement
    {
        None,
        SpaceFromTop,
        SpaceFromBottom,
        SpaceEqually,
        HorzSymetrical,
        OneStudSpacing
    }

    /// <summary>The settings of one row of blocking; each copy may take another material.</summary>
    [Serializable]
    public partial class AccessoryBlockingProperties : IBlockingProperties
    {
        public AccessoryBlockingProperties()
        {
        }

        public AccessoryBlockingProperties(IBlockingProperties source)
        {
            if (source != null)
            {
                BlockingMaterialSelector = source.BlockingMaterialSelector;
                Height = source.Height;
                FaceIsPrimary = source.FaceIsPrimary;
                DistanceFromWallSide = source.DistanceFromWallSide;
                LetIn = source.LetIn;
                BlockingAtCrippleBays = source.BlockingAtCrippleBays;
                ReferenceSide = source.ReferenceSide;
                Justification = source.Justification;
                Spacing = source.Spacing;
                Staggered = source.Staggered;
                StaggerDistance = source.StaggerDistance;
                AlternateBlockingMaterialSelector = source.AlternateBlockingMaterialSelector;
                BlockPlacement = source.BlockPlacement;
                endHeight = source.EndHeight;
            }
        }

        /// <summary>A copy of the row placing its blocks otherwise, of another material (an opening's
        /// top strap spans across the studs).</summary>
        public AccessoryBlockingProperties(IBlockingProperties source, BlockPlacement placement, NonDesignMaterialSelection material)
            : this(source, material)
        {
            BlockPlacement = placement;
        }

        public BlockPlacement BlockPlacement { get; private set; }

        /// <summary>A copy of the row placed on another side of its line.</summary>
        public AccessoryBlockingProperties(IBlockingProperties source, BlockingJustification justification)
            : this(source)
        {
            ReferenceSide = justification;
        }

        /// <summary>A copy of the row with its blocks of another material.</summary>
        public AccessoryBlockingProperties(IBlockingProperties source, NonDesignMaterialSelection material)
            : this(source)
        {
            BlockingMaterialSelector = material;
        }

        public NonDesignMaterialSelection BlockingMaterialSelector { get; private set; }

        public float Height { get; private set; }

        /// <summary>Where the row's blocks sit on its line (above, on or below it).</summary>
        public BlockingJustification ReferenceSide { get; private set; }

        /// <summary>Where the row's blocks sit across the wall.</summary>
        public MemberJustification Justification { get; private set; }

        public bool FaceIsPrimary { get; private set; }

        public float DistanceFromWallSide { get; private set; }

        public bool LetIn { get; private set; }

        public bool BlockingAtCrippleBays { get; private set; }

        public float Spacing { get; private set; }

        public bool Staggered { get; private set; }

        public float StaggerDistance { get; private set; }

        public NonDesignMaterialSelection AlternateBlockingMaterialSelector { get; private set; }
    }

    /// <summary>
    /// The blocking along a wood wall's sheet seams. Nothing is placed when the selected ply is
    /// zero.
    /// </summary>
    [Serializable]
    public sealed partial class SeamBlockingProperties : IBlockingProperties
    {
        private SeamBlockingProperties()
        {
        }

        public static SeamBlockingProperties NewInstance(NonDesignMaterialSelection material, bool selectedPlyIsZero)
        {
            return new SeamBlockingProperties { BlockingMaterialSelector = material, SelectedPlyIsZero = selectedPlyIsZero };
        }

        /// <summary>A copy of the given seam blocking; a row of another kind gives its material
        /// and height with a ply.</summary>
        public static SeamBlockingProperties NewInstance(IBlockingProperties source)
        {
            var seam = source as SeamBlockingProperties;
            return new SeamBlockingProperties
            {
                BlockingMaterialSelector = source?.BlockingMaterialSelector,
                Height = source?.Height ?? 0f,
                SelectedPlyIsZero = seam != null && seam.SelectedPlyIsZero,
                FaceIsPrimary = source != null && source.FaceIsPrimary,
                DistanceFromWallSide = source?.DistanceFromWallSide ?? 0f,
                LetIn = source != null && source.LetIn,
                BlockingAtCrippleBays = source != null && source.BlockingAtCrippleBays,
                ReferenceSide = source?.ReferenceSide ?? default(BlockingJustification),
                Justification = source?.Justification ?? default(MemberJustification),
                Spacing = source?.Spacing ?? 0f,
                Staggered = source != null && source.Staggered,
                StaggerDistance = source?.StaggerDistance ?? 0f,
                AlternateBlockingMaterialSelector = source?.AlternateBlockingMaterialSelector,
                BlockPlacement = source?.BlockPlacement ?? BlockPlacement.BetweenStuds
            };
        }

        public NonDesignMaterialSelection BlockingMaterialSelector { get; private set; }

        public float Height { get; private set; }

        public bool SelectedPlyIsZero { get; private set; }

        public bool PlaceSeamBlocking => !SelectedPlyIsZero;

        /// <summary>How the seam's blocks are placed (a block in each stud bay unless copied otherwise).</summary>
        public BlockPlacement BlockPlacement { get; private set; }

        public bool FaceIsPrimary { get; private set; }

        public float DistanceFromWallSide { get; private set; }

        public bool LetIn { get; private set; }

        public bool BlockingAtCrippleBays { get; private set; }

        public BlockingJustification ReferenceSide { get; private set; }

        public MemberJustification Justification { get; private set; }

        public float Spacing { get; private set; }

        public bool Staggered { get; private set; }

        public float StaggerDistance { get; private set; }

        public NonDesignMaterialSelection AlternateBlockingMaterialSelector { get; private set; }
    }

    /// <summary>
    /// The rows of blocking a wood wall places itself: how they are spaced, the first row's
    /// offset, the row settings, and any extra rows. None places no rows.
    /// </summary>
    [Serializable]
    public sealed partial class AutomaticBlockingProperties
    {
        private AutomaticBlockingProperties()
        {
            RowProps = new AccessoryBlockingProperties();
            ExtraRowProps = new List<IBlockingProperties>();
        }

        public static AutomaticBlockingProperties NewInstance()
        {
            return new AutomaticBlockingProperties();
        }

        public static AutomaticBlockingProperties NewInstance(AutomaticBlockingRowPlacement automaticRowPlacement, float initialOffset, float rowSpacing,
            AccessoryBlockingProperties rowProps, IEnumerable<IBlockingProperties> extraRowProps)
        {
            return new AutomaticBlockingProperties
            {
                AutomaticRowPlacement = automaticRowPlacement,
                InitialOffset = initialOffset,
                RowSpacing = rowSpacing,
                RowProps = rowProps ?? new AccessoryBlockingProperties(),
                ExtraRowProps = extraRowProps == null ? new List<IBlockingProperties>() : new List<IBlockingProperties>(extraRowProps)
            };
        }

        public AutomaticBlockingRowPlacement AutomaticRowPlacement { get; private set; }

        public float InitialOffset { get; private set; }

        public float RowSpacing { get; private set; }

        public AccessoryBlockingProperties RowProps { get; private set; }

        public List<IBlockingProperties> ExtraRowProps { get; private set; }

        public bool PlaceAutoBlocking => AutomaticRowPlacement != AutomaticBlockingRowPlacement.None;
    }
}
