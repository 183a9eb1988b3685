using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a bottom chord end detail (bearing, flush, cantilever): the
    /// ribbon notches and their depths, the end verticals and the short verticals in the notches,
    /// the chords cut by verticals, the truss extension and the fire cut. Lengths are in display
    /// units. Interned: change it through the New_… methods.
    /// </summary>
    [Serializable]
    public class EndDetailProperties : InternedDetailProperties<EndDetailProperties>
    {
        public enum EndDetailType
        {
            NoRibbon,
            Ribbon,
            KingpostRibbon,
            FireCut,
            TopRibbon,
            BottomRibbon,
            TopAndBottomRibbon,
            BothRibbons,
            Screws,
            Custom,
            // The ply-to-ply ends of a flush bearing (part 318's flush bearing grid offers them).
            PlyToPly,
            PlyToPlyFrameOutsideLedger,
            PlyToPlyFrameInsideLedger,
            // Part 006: the ends its truss shapes (short verticals, nailed, short with two verticals,
            // a full overlap), a cantilever's end and a plain end; Fire is the fire cut.
            Short,
            Nailed,
            Short2Verticals,
            FullOverLap,
            Cantilever,
            Normal,
            // Part 204: a wall truss header's composite shim swing for an eave heel (after Normal).
            CompositeShimSwingForEveHeel = Normal + 1,
        }

        private EndDetailType endDetail;
        private int numberRibbonNotches;
        private List<float> topRibbonDepths = new List<float>();
        private float bottomRibbonDepth;
        private List<int> shortEndVerticalCounts = new List<int>();
        private NonDesignMaterialSelection shortEndVerticalsMaterial;
        private int endVerticals;
        private float endVerticalSetback;
        private float endVerticalsGap;
        private int cutTopChordByVerticals;
        private int cutBottomChordByVerticals;
        private float trussExtension;
        private bool hasEndVerticalOffsets;
        private float fireCutOffset;
        private float topChordExtension;
        private TrussExtensionDistanceType topChordDistanceType;
        private float topChordHoldBack;
        private bool installGapRequiresSpanReduction;
        private float fireWallInstallGap;
        private int backspanSupportVerticals;

        protected override object[] Values => new object[]
        {
            endDetail, numberRibbonNotches, topRibbonDepths, bottomRibbonDepth, shortEndVerticalCounts, shortEndVerticalsMaterial?.SelectedInventoryMaterial,
            endVerticals, endVerticalSetback, endVerticalsGap, cutTopChordByVerticals, cutBottomChordByVerticals, trussExtension, hasEndVerticalOffsets, fireCutOffset,
            topChordExtension, topChordDistanceType, topChordHoldBack, installGapRequiresSpanReduction, fireWallInstallGap, backspanSupportVerticals,
        };

        public EndDetailType EndDetail => endDetail;

        public bool HasTopRibbon => endDetail == EndDetailType.TopRibbon || endDetail == EndDetailType.TopAndBottomRibbon || endDetail == EndDetailType.BothRibbons;

        public bool HasBottomRibbon => endDetail == EndDetailType.BottomRibbon || endDetail == EndDetailType.TopAndBottomRibbon || endDetail == EndDetailType.BothRibbons;

        public bool HasRibbon => HasTopRibbon || HasBottomRibbon || endDetail == EndDetailType.Ribbon || endDetail == EndDetailType.KingpostRibbon;

        public int NumberRibbonNotches => numberRibbonNotches;

        public IList<float> TopRibbonDepths => topRibbonDepths.AsReadOnly();

        public float FirstNotchTopRibbonDepth => topRibbonDepths.FirstOrDefault();

        public float BottomRibbonDepth => bottomRibbonDepth;

        public IList<int> ShortEndVerticalCounts => shortEndVerticalCounts.AsReadOnly();

        public int FirstNotchShortEndVerticals => shortEndVerticalCounts.FirstOrDefault();

        public IMaterial ShortEndVerticalsMaterial => shortEndVerticalsMaterial == null ? null : Daldaren.SuiteHelpers.Materials.GetMaterial(shortEndVerticalsMaterial.SelectedInventoryMaterial);

        /// <summary>The short verticals' material as the grid picks it.</summary>
        public DisplayNonDesignMaterial ShortEndVerticalsMaterialSelection => new DisplayNonDesignMaterial(shortEndVerticalsMaterial, null);

        public int EndVerticals => endVerticals;

        public float EndVerticalSetback => endVerticalSetback;

        public float EndVerticalsGap => endVerticalsGap;

        public int CutTopChordByVerticals => cutTopChordByVerticals;

        public int CutBottomChordByVerticals => cutBottomChordByVerticals;

        public float TrussExtension => trussExtension;

        public bool HasEndVerticalOffsets => hasEndVerticalOffsets;

        public float FireCutOffset => fireCutOffset;

        /// <summary>How far the top chord runs past the end (a flush end onto its supporter), and
        /// whether it does.</summary>
        public float TopChordExtension => topChordExtension;

        public bool ExtendTopChord => topChordExtension > 0f;

        /// <summary>Whether the extension reaches the supporter's full width or its middle (chord flush).</summary>
        public TrussExtensionDistanceType TopChordDistanceType => topChordDistanceType;

        public float TopChordHoldBack => topChordHoldBack;

        /// <summary>The gap left at a fire wall, and whether the truss's span is shortened by it.</summary>
        public bool InstallGapRequiresSpanReduction => installGapRequiresSpanReduction;

        public float FireWallInstallGap => fireWallInstallGap;

        /// <summary>The verticals under a cantilever's backspan support.</summary>
        public int BackspanSupportVerticals => backspanSupportVerticals;

        public override void InitializeDefaultValues()
        {
            endDetail = EndDetailType.NoRibbon;
            numberRibbonNotches = 0;
            topRibbonDepths = new List<float>();
            shortEndVerticalCounts = new List<int>();
            bottomRibbonDepth = 0f;
            endVerticals = 1;
        }

        public static EndDetailProperties New()
        {
            var properties = new EndDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings (interned: the instance itself, or the defaults for none).</summary>
        public static EndDetailProperties New(EndDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static EndDetailProperties New_EndDetail(EndDetailProperties src, EndDetailType value)
        {
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.endDetail = value;
            return Intern(copy);
        }

        /// <summary>The settings with the top ribbon depth of one notch (0 the first) set.</summary>
        public static EndDetailProperties New_TopChordExtension(EndDetailProperties src, float value)
        {
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.topChordExtension = value;
            return Intern(copy);
        }

        public static EndDetailProperties New_BackspanSupportVerticals(EndDetailProperties src, int value)
        {
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.backspanSupportVerticals = value;
            return Intern(copy);
        }

        /// <summary>The settings with the short end verticals of each ribbon notch.</summary>
        public static EndDetailProperties New_ShortEndVerticalCounts(EndDetailProperties src, List<int> value)
        {
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.shortEndVerticalCounts = new List<int>(value);
            return Intern(copy);
        }

        /// <summary>The settings with the top ribbon depth of each notch.</summary>
        public static EndDetailProperties New_TopRibbonDepths(EndDetailProperties src, List<float> value)
        {
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.topRibbonDepths = new List<float>(value);
            return Intern(copy);
        }

        public static EndDetailProperties New_TopRibbonDepth(EndDetailProperties src, int notch, float value)
        {
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.topRibbonDepths = new List<float>(copy.topRibbonDepths);
            while (copy.topRibbonDepths.Count <= notch)
                copy.topRibbonDepths.Add(0f);
            copy.topRibbonDepths[notch] = value;
            return Intern(copy);
        }

        /// <summary>
        /// <paramref name="src"/> with the design engine's end data (lengths in suite units), its
        /// short verticals in the given ribbon block material (resolved by the caller from the truss).
        /// </summary>
        public static EndDetailProperties New_FromBottomChordEndInterface(EndDetailProperties src, IDetailTrussBottomChordEndData data, NonDesignMaterialSelection ribbonBlockMaterial)
        {
            var units = UnitsFactory.DefaultInstance;
            EndDetailProperties copy = (src ?? New()).Copy();
            copy.endDetail = data.HasTopRibbon && data.HasBottomRibbon ? EndDetailType.TopAndBottomRibbon
                : data.HasTopRibbon ? EndDetailType.TopRibbon
                : data.HasBottomRibbon ? EndDetailType.BottomRibbon
                : data.HasRibbon ? EndDetailType.Ribbon
                : copy.endDetail == EndDetailType.FireCut || copy.endDetail == EndDetailType.Custom ? copy.endDetail : EndDetailType.NoRibbon;
            copy.numberRibbonNotches = data.NumberRibbonNotches;
            copy.topRibbonDepths = (data.TopRibbonDepths ?? new List<float> { data.TopRibbonDepth }).Select(d => units.DistanceFromSuite(d)).ToList();
            copy.bottomRibbonDepth = units.DistanceFromSuite(data.BottomRibbonDepth);
            copy.shortEndVerticalCounts = (data.ShortEndVerticalCounts ?? new List<int> { data.ShortEndVerticals }).ToList();
            copy.shortEndVerticalsMaterial = ribbonBlockMaterial;
            copy.endVerticals = data.EndVerticals;
            copy.endVerticalSetback = units.DistanceFromSuite(data.EndVerticalSetback);
            copy.endVerticalsGap = units.DistanceFromSuite(data.EndVerticalsGap);
            copy.cutTopChordByVerticals = data.CutTopChordByVerticals;
            copy.cutBottomChordByVerticals = data.CutBottomChordByVerticals;
            copy.trussExtension = units.DistanceFromSuite(data.TrussExtension);
            copy.hasEndVerticalOffsets = data.HasEndVerticalOffsets;
            if (data is IDetailTrussFirecutEndData firecut)
                copy.fireCutOffset = units.DistanceFromSuite(firecut.FireCutOffset);
            return Intern(copy);
        }
    }
}
