using System;
using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How far an opening's header reaches past the opening at one end (part 204's
    /// OpeningAssembly.GetHeaderExtension): not at all, by the set extension, over the king
    /// studs, to the nearest stud (over the king studs until the common studs stand), or to the
    /// wall's outer framing.
    /// </summary>
    public enum ExtendHeaderEnum
    {
        DoNotExtend,
        ExactLength,
        KingStud,
        KingStudIfOneStudAway,
        ExtendToWallOuter,
    }

    /// <summary>
    /// How an opening's header, filler or sill cripples are laid out (part 204's
    /// OpeningAssembly fabrication): none; on the stud grid from one end (at the supports for
    /// <see cref="SingleAtSupport"/>); from the middle out; or spaced equally between the flush
    /// cripples.
    /// </summary>
    public enum CrippleLayoutEnum
    {
        None,
        EqualSpaced,
        SingleAtSupport,
        EqualCenterOut,
        EqualLeftAndRight,
        // The central crossing layout, a case of its own beside the central stops in the sill
        // cripples' layout switch (part 204), so it takes a value of its own after the layouts.
        CentralCrosses = EqualLeftAndRight + 1
    }

    /// <summary>
    /// Where an opening's cripple spacing comes from: the wall's common stud spacing, or the
    /// opening's own cripple spacing (OpeningAssemblyScribing).
    /// </summary>
    public enum CrippleSpacingMethodEnum
    {
        CommonStudSpacing,
        UserDefined
    }

    /// <summary>
    /// A flush sill cripple beside the opening: the ordinary one, or one cut to the set flush
    /// sill cripple length (<c>Direct</c> is the opening fabrication's name for it).
    /// </summary>
    public enum FlushSillCrippleType
    {
        Flush,
        LongFlush,
    }

    /// <summary>
    /// On which sides of an opening the filler studs stand: upper ones name the sides, lower
    /// ones the bottom corners.
    /// </summary>
    public enum FillerStudLocation
    {
        None,
        Left,
        Right,
        Both,
    }

    /// <summary>
    /// Where an opening's header is built (part 204's opening fabrication): up against the
    /// interior of the framing above the opening (its offset measured down from the top of the
    /// space above the opening), down on the opening (its offset measured down from the rough
    /// opening's top), or inboard, with no filler below it. <c>Primary</c> and <c>Up</c> are the
    /// callers' other names of the first, <c>Bottom</c> of the second.
    /// </summary>
    public enum MemberWallFacingSide
    {
        Interior,
        Exterior,
        Inboard,
    }

    /// <summary>
    /// What an opening's top strap blocking is placed against (OpeningAssembly's strap
    /// blocking): the whole header assembly, its header, its header and header sill, or the wall.
    /// </summary>
    public enum TopStrapLocationEnum
    {
        HeaderAssembly,
        HeaderAssemblyHeader,
        HeaderAssemblyHeaderSill,
        Wall
    }

    /// <summary>
    /// The materials of a multi-ply member (an opening's sill or filler bottom nailer), one per
    /// ply, numbered from 1. A ply with no material of its own takes the first ply's.
    /// </summary>
    [Serializable]
    public class MultiPlyMaterialMap
    {
        private readonly SortedDictionary<int, NonDesignMaterialSelection> plies = new SortedDictionary<int, NonDesignMaterialSelection>();

        public MultiPlyMaterialMap()
        {
        }

        public MultiPlyMaterialMap(MultiPlyMaterialMap source)
        {
            if (source == null)
                return;
            foreach (KeyValuePair<int, NonDesignMaterialSelection> ply in source.plies)
                plies[ply.Key] = ply.Value;
        }

        /// <summary>The highest ply that has a material.</summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (int ply in plies.Keys)
                    count = Math.Max(count, ply);
                return count;
            }
        }

        public void SetPlyMaterial(int ply, NonDesignMaterialSelection material)
        {
            if (material == null)
                plies.Remove(ply);
            else
                plies[ply] = material;
        }

        /// <summary>The material of a ply (numbered from 1); the first ply's when it has none.</summary>
        public NonDesignMaterialSelection GetPlyMaterial(int ply)
        {
            NonDesignMaterialSelection material;
            if (plies.TryGetValue(ply, out material))
                return material;
            return plies.TryGetValue(1, out material) ? material : null;
        }

        /// <summary>Gives every ply the material.</summary>
        public void SetAllPlyMaterial(IMaterial material)
        {
            foreach (int ply in new List<int>(plies.Keys))
                plies[ply] = (NonDesignMaterialSelection)plies[ply].Copy_SetSelectedMaterial(material);
        }

        /// <summary>The width of the member's first <paramref name="plyCount"/> plies together.</summary>
        public float MultiPlyMaterialWidth(int plyCount)
        {
            float width = 0f;
            for (int ply = 1; ply <= plyCount; ply++)
            {
                NonDesignMaterialSelection material = GetPlyMaterial(ply);
                if (material != null && material.SelectedInstanceMaterial != null)
                    width += material.SelectedInstanceMaterial.ActualWidth;
            }
            return width;
        }
    }

    /// <summary>
    /// The strap blocking above and below an opening: whether it is made, its material, where
    /// the top strap is placed and how each is justified, the top strap's vertical offset and how
    /// far each reaches past the king studs. The settings are changed in place.
    /// </summary>
    [Serializable]
    public class OpeningStrapBlockingProperties
    {
        public OpeningStrapBlockingProperties()
        {
        }

        public OpeningStrapBlockingProperties(OpeningStrapBlockingProperties source)
        {
            if (source == null)
                return;
            OpeningStrapBlocking = source.OpeningStrapBlocking;
            StrapBlockingMaterialSelector = source.StrapBlockingMaterialSelector;
            TopStrapBlockingLocation = source.TopStrapBlockingLocation;
            TopStrapBlockingJustification = source.TopStrapBlockingJustification;
            TopStrapVerticalOffset = source.TopStrapVerticalOffset;
            MinimumTopStrapBlockingLength = source.MinimumTopStrapBlockingLength;
            BottomStrapBlockingJustification = source.BottomStrapBlockingJustification;
            MinimumBottomStrapBlockingLength = source.MinimumBottomStrapBlockingLength;
        }

        public bool OpeningStrapBlocking { get; set; }

        public NonDesignMaterialSelection StrapBlockingMaterialSelector { get; set; }

        public TopStrapLocationEnum TopStrapBlockingLocation { get; set; }

        public Wall.Blocking.BlockingJustification TopStrapBlockingJustification { get; set; }

        public float TopStrapVerticalOffset { get; set; }

        public float MinimumTopStrapBlockingLength { get; set; }

        public Wall.Blocking.BlockingJustification BottomStrapBlockingJustification { get; set; }

        public float MinimumBottomStrapBlockingLength { get; set; }
    }
}

namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    /// <summary>
    /// Where a row of blocks sits on its line: above, on or below it (rows, straps, side
    /// blocks), to one side of a seam, or on the wall's interior or exterior face. The last
    /// names are other callers' names for the same places.
    /// </summary>
    public enum BlockingJustification
    {
        Top,
        Middle,
        Bottom,
        Left,
        Right,
        InteriorSide,
        ExteriorSide,
    }

    /// <summary>
    /// The blocks an opening places at its sides (OpeningAssembly.CreateBlockOnOpeningSide): an
    /// upper and a lower block, each with its offset above the blocking region's bottom, its
    /// justification and its plies.
    /// </summary>
    [Serializable]
    public class OpeningSideBlockingProperties
    {
        /// <summary>A copy of the settings (new settings when there are none).</summary>
        public static OpeningSideBlockingProperties New(OpeningSideBlockingProperties source)
        {
            return source == null ? new OpeningSideBlockingProperties() : (OpeningSideBlockingProperties)source.MemberwiseClone();
        }

        public bool SideBlocksAtOpening { get; set; }

        public float SideBlocksUpperOffset { get; set; }

        public BlockingJustification SideBlocksUpperJustification { get; set; }

        public uint SideBlocksUpperPlies { get; set; } = 1;

        public float SideBlocksLowerOffset { get; set; }

        public BlockingJustification SideBlocksLowerJustification { get; set; }

        public uint SideBlocksLowerPlies { get; set; } = 1;
    }

    /// <summary>
    /// A wood wall's blocking settings around its openings: the side blocks a new opening takes,
    /// and how close to the header a cripple bay's row may come (BlockFabricator).
    /// </summary>
    [Serializable]
    public class OpeningBlockingProperties
    {
        public OpeningBlockingProperties()
        {
            SideBlockingProperties = new OpeningSideBlockingProperties();
        }

        public OpeningSideBlockingProperties SideBlockingProperties { get; set; }

        public float MinDistHeaderTopPlate { get; set; }

        /// <summary>The least distance between an opening's sill and the bottom plate under which blocking is still placed.</summary>
        public float MinDistSillBottomPlate { get; set; }
    }
}
