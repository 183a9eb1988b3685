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
                AccessoryBlockingProperties accessory = source as AccessoryBlockingProperties;
                if (accessory != null)
                {
                    Justification = accessory.Justification;
                    CopyRowFrom(accessory);
                }
            }
        }

        /// <summary>A copy of the row placed on another side of its line.</summary>
        public AccessoryBlockingProperties(IBlockingProperties source, BlockingJustification justification)
            : this(source)
        {
            Justification = justification;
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
        public BlockingJustification Justification { get; private set; }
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
                SelectedPlyIsZero = seam != null && seam.SelectedPlyIsZero
            };
        }

        public NonDesignMaterialSelection BlockingMaterialSelector { get; private set; }

        public float Height { get; private set; }

        public bool SelectedPlyIsZero { get; private set; }

        public bool PlaceSeamBlocking => !SelectedPlyIsZero;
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
